/*
 * While active, throws a bottle from a random spawn point every six seconds, starting after a
 * one-second delay.
 */
using UnityEngine;

public class Lanzador : MonoBehaviour {

	public Transform[] spawnPoints;
	public Transform botellaPrefab;
	public AudioSource audioS;
	public AudioClip audioLanzar;
	

	void Activar(){
		InvokeRepeating("Lanzar", 1, 6);
	}

	void Desactivar(){
		CancelInvoke("Lanzar");
	}
	void Lanzar(){

		int spawnIndex =  Random.Range(0, spawnPoints.Length);
		// Integer Random.Range excludes the upper bound, so the impulse runs from 13 to 17 and the
		// index covers every spawn point.
		int fuerza =  Random.Range(13, 18);

		Transform spawnPoint = spawnPoints[spawnIndex];
		Transform botella = Instantiate(botellaPrefab, spawnPoint.position, spawnPoint.rotation);
		botella.localScale = new Vector3(0.8f,0.8f,0.8f);
		botella.GetComponent<Rigidbody>().AddForce(spawnPoint.forward * fuerza, ForceMode.Impulse);
		botella.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-10,10),Random.Range(-10,10),Random.Range(-10,10)));

		// Sound pans left for the first spawn point and right for the second; any other point
		// keeps the last pan.
		if(spawnIndex == 0){
			audioS.panStereo = -0.5f;
		}
		if(spawnIndex == 1){
			audioS.panStereo = 0.5f;
		}
		audioS.PlayOneShot(audioLanzar);

	}
}
