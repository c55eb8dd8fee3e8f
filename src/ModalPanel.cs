using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Ventana de pregunta generica: muestra un texto, un titulo y un icono opcionales y solo los
/// botones que tienen una accion. Cada boton cierra la ventana y luego ejecuta su accion.
/// </summary>
public class ModalPanel : MonoBehaviour {

	public static ModalPanel instance;

	public GameObject modalPanelObject;	// el panel que se muestra u oculta
	public Text question;
	public Text title;
	public Image iconImage;
	public Button yesButton;
	public Button noButton;
	public Text yesText;
	public Text noText;

	string yesTextDefault, noTextDefault;

	void Awake () {
		// La primera instancia queda; una copia del menu que se destruye no la reemplaza.
		if (instance == null)
			instance = this;
		yesTextDefault = yesText.text;
		noTextDefault = noText.text;
	}

	public void Choice (string question, string title, UnityAction yesEvent) {
		Mostrar(question, title, null, yesEvent, null, yesTextDefault, noTextDefault);
	}

	public void Choice (string question, Sprite icon, UnityAction yesEvent, UnityAction noEvent) {
		Mostrar(question, null, icon, yesEvent, noEvent, yesTextDefault, noTextDefault);
	}

	public void Choice (string question, string title, Sprite icon, UnityAction yesEvent) {
		Mostrar(question, title, icon, yesEvent, null, yesTextDefault, noTextDefault);
	}

	public void ChoiceCustomButtons (string question, string title, Sprite icon, UnityAction yesEvent, UnityAction noEvent, string yesButtonText, string noButtonText) {
		Mostrar(question, title, icon, yesEvent, noEvent, yesButtonText, noButtonText);
	}

	void Mostrar (string q, string t, Sprite icon, UnityAction yesEvent, UnityAction noEvent, string yesLabel, string noLabel) {
		modalPanelObject.SetActive(true);
		question.text = q;
		// Sin titulo o sin icono se ocultan sus objetos.
		title.text = t ?? string.Empty;
		title.gameObject.SetActive(t != null);
		iconImage.sprite = icon;
		iconImage.gameObject.SetActive(icon != null);
		ConfigurarBoton(yesButton, yesText, yesLabel, yesEvent);
		ConfigurarBoton(noButton, noText, noLabel, noEvent);
	}

	void ConfigurarBoton (Button boton, Text texto, string label, UnityAction accion) {
		boton.onClick.RemoveAllListeners();
		// Un boton sin accion no se muestra.
		boton.gameObject.SetActive(accion != null);
		if (accion == null)
			return;
		texto.text = label;
		boton.onClick.AddListener(ClosePanel);
		boton.onClick.AddListener(accion);
	}

	void ClosePanel () {
		modalPanelObject.SetActive(false);
	}
}
