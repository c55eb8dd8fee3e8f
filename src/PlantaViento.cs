/*
 * Sways the first child model about X each physics step, by a sine scaled by the wind manager's
 * power.
 */
using UnityEngine;

public class PlantaViento : MonoBehaviour {

	Transform plantaModelo;
	public float amplitud = 1f;
	public float periodo = 1f;

	float modPos=0f;

	public float windPower;

	// Use this for initialization
	void Start () {
		plantaModelo = this.gameObject.transform.GetChild (0).transform;
		if (WindManager.instance == null) {
			this.enabled = false;
		}	
	}


	void FixedUpdate(){

		amplitud = WindManager.instance.potencia*10;

		// Potencia 0.5 with periodo 1 swings the tilt ±5 degrees once per second.
		modPos = amplitud * Mathf.Sin((2*Mathf.PI/periodo)*Time.fixedTime);

		plantaModelo.transform.localEulerAngles = new Vector3(270f+modPos,0,0);
	
	}
}
