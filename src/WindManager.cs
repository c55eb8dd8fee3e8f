using UnityEngine;

/// <summary>
/// Viento de la escena: Flecha empuja las flechas en vuelo con direccion * potencia y PlantaViento
/// mueve las plantas segun la potencia. Solo existe en las escenas con viento; sin el no hay viento.
/// </summary>
public class WindManager : MonoBehaviour {

	public static WindManager instance;

	public Vector3 direccion;	// direccion del viento, se asigna en la escena
	public float potencia;		// fuerza del viento

	void Awake () {
		instance = this;
	}
}
