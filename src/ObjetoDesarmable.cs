using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// An object that breaks into its child parts when struck, scoring in the challenge_03 and Torneo
/// scenes.
/// </summary>
public class ObjetoDesarmable : MonoBehaviour {


    public Transform[] partes;
    public AudioClip[] sonidosHit;

    public Transform targetScoreManager;
    TournamentManager tournamentScript;

    void Awake() {
        // Which score receiver is used depends on the scene name, so only one of the two
        // references gets set.
        if (SceneManager.GetActiveScene().name == "challenge_03") {
            targetScoreManager = GameObject.Find("ChallengeManager").transform;
        }
        if (SceneManager.GetActiveScene().name == "Torneo") {
            tournamentScript = FindObjectOfType<TournamentManager>();
        }
    }

    public void Desarmar() {
        // Primero quitamos el rigidbody de este gameObject
        Destroy(GetComponent<Rigidbody>());
        // Recorremos todas las partes del arreglo
        foreach (Transform parte in partes) {
            // Si alguna de las partes todavia tiene rigidbody no seguimos
            if (parte.GetComponent<Rigidbody>()) { return; }

            // Quitamos el parentesco de la parte que estamos viendo 
            parte.SetParent(null);
            // le agregamos a la parte un meshCollider
            parte.gameObject.AddComponent<MeshCollider>();
            // A non-kinematic Rigidbody needs a convex MeshCollider, so this is set before the
            // Rigidbody is added.
            parte.GetComponent<MeshCollider>().convex = true;
            // Le agregamos un Rigidbody.
            parte.gameObject.AddComponent<Rigidbody>();
            // Le agregamos una fuerza de explosion a cada parte hacia afuera, son argumentos (fuerza, posicion del objeto, radio de efecto).
            parte.GetComponent<Rigidbody>().AddExplosionForce(500, transform.position, 2);
        }

        // The sound goes on the first part because that part survives the object becoming
        // detached; partes and sonidosHit must not be empty.
        partes[0].gameObject.AddComponent<AudioSource>();
        partes[0].gameObject.GetComponent<AudioSource>().PlayOneShot(sonidosHit[Random.Range(0, sonidosHit.Length)]);


    }


    void OnCollisionEnter(Collision col) {
        if (col.collider.tag == "Flecha") {
            if (targetScoreManager) { targetScoreManager.SendMessage("RecibirPuntaje", 15); }
            if (tournamentScript) { tournamentScript.AgregarPuntos(20); }
            Destroy(col.gameObject);
        }

        // Any collision breaks the object, not only an arrow; points are given only for arrows.
        Desarmar();

        // After 3 seconds the parts lose their physics and this object is removed; the parts
        // themselves stay in the scene.
        Invoke("DesactivarFisicaEnPartes", 3f);

    }


    void DesactivarFisicaEnPartes() {

        foreach (Transform parte in partes) {
            Destroy(parte.GetComponent<Rigidbody>());
            Destroy(parte.GetComponent<MeshCollider>());
        }

        Destroy(gameObject);

    }



}
