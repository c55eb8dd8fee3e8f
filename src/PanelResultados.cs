using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel de resultados de un desafio: oro y experiencia ganados, la barra de nivel que avanza desde
/// la experiencia previa a la partida y el aviso de subida de nivel. La version MP agrega el
/// resultado contra el amigo, su nombre y su foto.
/// </summary>
public class PanelResultados : MonoBehaviour {

	public Text uiOro;
	public Text uiExp;
	public Text uiNivel;
	public RectTransform uiBar;
	public RectTransform uiContenedorBar;
	public GameObject uiSubioNivel;	// aviso de nivel nuevo
	// Solo en PanelResultadosMP
	public Text uiResultado;
	public Text uiFriendName;
	public Image uiFriendPic;

	float expMostrada, expFinal, expGanada;

	public void MostrarResultado (int oro, int exp, int expActual, int nivelOnStart) {
		uiOro.text = "+" + oro;
		uiExp.text = "+" + exp;
		// expActual es la experiencia antes de sumar la ganada, que el desafio agrega despues.
		expMostrada = expActual;
		expFinal = expActual + exp;
		expGanada = exp;
		int nivelNuevo = Player.CalcularNivel(expFinal);
		uiNivel.text = nivelNuevo.ToString();
		uiSubioNivel.SetActive(nivelNuevo > nivelOnStart);
		GameController.CalcularPlayerLevelBar(expMostrada, uiBar, uiContenedorBar);
	}

	public void MostrarResultadoMP (int oro, int exp, int expActual, int nivelOnStart, string resultado, string friendName, Sprite friendPic) {
		MostrarResultado(oro, exp, expActual, nivelOnStart);
		uiResultado.text = resultado;
		uiFriendName.text = friendName;
		uiFriendPic.sprite = friendPic;
	}

	void Start () {
		// El desafio busca el panel activo en su Awake; se oculta hasta que muestra el resultado.
		gameObject.SetActive(false);
	}

	void Update () {
		// La barra se llena en un segundo desde la experiencia previa hasta la final.
		if (expMostrada < expFinal) {
			expMostrada = Mathf.Clamp(expMostrada + expGanada * Time.deltaTime, expMostrada, expFinal);
			GameController.CalcularPlayerLevelBar(expMostrada, uiBar, uiContenedorBar);
		}
	}
}
