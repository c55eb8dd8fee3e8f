/*
 * Spawns child birds in bursts of 2 to 5, since the integer Random.Range excludes its maximum, 0.8
 * seconds apart, then waits 15 seconds and starts a new burst.
 */
using UnityEngine;

public class SpawnBirds : MonoBehaviour {

	public Transform birdPrefab;
	private int cantidad;

	void Start () {

		cantidad = Random.Range(2, 6);
		Invoke("Spawn", 0);
	}

	void Spawn ()
	{
		Transform crow = Instantiate(birdPrefab, transform.position, transform.rotation);
		crow.name = "Bird";
		crow.SetParent(transform);

		// Integer Random.Range gives a local z from -5 to 4.
		crow.localPosition = new Vector3(crow.localPosition.x, crow.localPosition.y, Random.Range(-5, 5));

		Invoke("Spawn", 0.8f);

		cantidad--;
		if(cantidad == 0)
		{
			// Cancels the 0.8-second call queued just above, so only the 15-second pause stays
			// scheduled.
			CancelInvoke("Spawn");
			cantidad = Random.Range(2, 6);
			Invoke("Spawn", 15);
		}

	}
}
