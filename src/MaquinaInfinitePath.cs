/*
 * Builds a straight line of 55 destinations for the player. On each scored hit it forwards the
 * points with a distance bonus, adds five seconds and moves the player on.
 */
using UnityEngine;

public class MaquinaInfinitePath : MonoBehaviour {

	public GameObject targetInformar;
	private GameObject jugador;
	private PlayerMovement playerMovement;

	void Awake(){
		jugador = GameObject.FindGameObjectWithTag("Jugador");
		playerMovement = jugador.GetComponentInParent<PlayerMovement>();
	}

	void Start () {

		GenerarPath();
	
	}

	void GenerarPath(){
		

		int cantidadTargets = 55;
		for(int i=0;i < cantidadTargets; i++){

			GameObject destino = new GameObject();
			destino.transform.SetParent(transform);
			destino.transform.localPosition =  Vector3.zero;
			// Each destination lies 5 units further back along local z: Destino_3 sits at z = -15.
			destino.transform.localPosition = destino.transform.localPosition - new Vector3(0, 0, i * 5);		
			destino.name = "Destino_" + i;
			destino.tag = "Destino";

		}

		// The player's movement gets this object as its container only after all the children
		// exist, and is then sent to the first destination.
		playerMovement.contenedorDestinos = transform;
		playerMovement.ConfigurarListaDestinos();
		playerMovement.IrHaciaSiguienteDestino();
	}

	void Activar(){
		print("[Maquina] Activando");
	}

	void Desactivar(){
		print("[Maquina] Desactivando");
	}

	public void RecibirPuntaje(int puntos){

		float distance = Vector3.Distance(jugador.transform.position, transform.position); // distancia entre el jugador y la maquina
		// The bonus is a quarter of the distance, rounded: 20 units away adds 5 points.
		float DistanceBonus = distance / 4;

		targetInformar.SendMessage("RecibirPuntaje", puntos + Mathf.RoundToInt(DistanceBonus));
		targetInformar.SendMessage("AumentarTiempo", 5);
		playerMovement.IrHaciaSiguienteDestino();
	}

}
