/*
 * Launches bottle copies from random spawn points every six seconds while activated, with random
 * impulse and spin, and plays a launch sound panned by spawn point.
 */
using UnityEngine;

public class MaquinaFlyingBottles : MonoBehaviour
{
	public Transform[] spawnPoints;
	public Transform botellaPrefab;

	private AudioSource audioS;
	public AudioClip audioLanzar;

	// Use this for initialization
	void Awake ()
    {
        audioS = GetComponent<AudioSource>();
    }

    void Activar()
    {
        InvokeRepeating("Lanzar", 6f, 6f);
        print("[Maquina] Maquina activada");
    }

    void Desactivar()
    {
        // Stops every pending Invoke on this component, which ends the launch cycle.
        CancelInvoke();
        print("[Maquina] Maquina desactivada");
    }

    void Lanzar()
    {
        int spawnIndex = Random.Range(0, spawnPoints.Length);
        // Integer Range excludes its maximum, so the force is 10 to 14.
        int fuerza = Random.Range(10, 15);

        Transform spawnPoint = spawnPoints[spawnIndex];
        
        Transform botella = Instantiate(botellaPrefab, spawnPoint.position, spawnPoint.rotation);

        botella.GetComponent<Rigidbody>().AddForce(spawnPoint.forward * fuerza, ForceMode.Impulse);
        botella.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10)));

        // Only indexes 0 and 1 change the pan; any other index keeps the last value.
        if (spawnIndex == 0)
            audioS.panStereo = -0.5f;

        if (spawnIndex == 1)
            audioS.panStereo = 0.5f;

        audioS.PlayOneShot(audioLanzar);
    }
}
