/*
 * Trigger zone for one player destination. Entering it activates its machines and may start a
 * countdown; leaving it stops the countdown and deactivates the machines. The player moves on to
 * the next destination when the countdown or the number of required hits reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestinosCheck : MonoBehaviour {



	public GameObject timeLeftPanel;
	private Text timeLeftValue;
	public bool porHits;
	public int hitsNecesariosParaAvanzar;
	/// <summary>
	/// Set on the first entry, so the countdown starts once and not again when the player
	/// re-enters.
	/// </summary>
	public bool iniciado;
	public bool porTiempo;
	public int tiempoDeJuego;
	private PlayerMovement playerMovement;
	public Transform[] maquinas;

	void Awake(){
		playerMovement = GameObject.Find("Jugador/Jugador").transform.root.GetComponent<PlayerMovement>();
		timeLeftPanel = GameObject.Find("PanelTimeLeft");
		timeLeftValue = timeLeftPanel.transform.FindChild("valueTime").GetComponent<Text>();
	}
	private void Start()
	{

		timeLeftPanel.SetActive(false);
	}

	void OnTriggerEnter(Collider other){

		if(other.tag == "Jugador"){
			Debug.Log("Entro el jugador");

			if(porTiempo && !iniciado){
				iniciado = true;
				timeLeftPanel.SetActive(true);
				timeLeftValue.text = tiempoDeJuego.ToString();
				// The first tick runs at once, then one per second.
				InvokeRepeating("Contador", 0,1);
			}
				

			// A destination named destino_finish also asks its parents to end the tournament.
			if(transform.name == "destino_finish"){
				SendMessageUpwards("FinishTournament");
			}
			foreach(Transform m in maquinas){
				m.SendMessage("Activar");
			}
		}
	}

	void OnTriggerExit(Collider other){
		
		if(other.tag == "Jugador"){
			timeLeftPanel.SetActive(false);
			// Cancels every Invoke on this component, the countdown included.
			CancelInvoke();
			foreach(Transform m in maquinas){
				m.SendMessage("Desactivar");
			}
		}
	}
	void Contador(){
		
		

		tiempoDeJuego -- ; 
		timeLeftValue.text = tiempoDeJuego.ToString();

		// Only an exact zero advances: with 10 seconds, the tenth tick moves the player on.
		if(tiempoDeJuego == 0){
			timeLeftPanel.SetActive(false);
			CancelInvoke();
			playerMovement.IrHaciaSiguienteDestino();
		}
	}
	public void AgregarHit(){
		hitsNecesariosParaAvanzar -- ; 
		// With 3 hits needed, the third call moves the player on.
		if(hitsNecesariosParaAvanzar == 0){
			playerMovement.IrHaciaSiguienteDestino();
		}
	}
}
