/*
 * Holds a dummy's head, body and target rigidbodies kinematic until it is hit. Desarmar makes all
 * three dynamic, once, because it first clears activo. OnChildCollisionEnter disarms the dummy and
 * adds 10 points for a first contact on the "Cabeza" collider or 5 for "Cuerpo". BlancoCollision
 * also calls Desarmar when an arrow strikes the target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Munieco : MonoBehaviour
{
    TournamentManager tournamentManager;
    public bool activo = true;

    public Rigidbody cabezaRb;
    public Rigidbody cuerpoRb;
    public Rigidbody blancoRb;

    void Awake()
    {
        if (SceneManager.GetActiveScene().name == "Torneo")
        {
            tournamentManager = GameObject.Find("TournamentManager").GetComponent<TournamentManager>();
        }
    }

    private void Start()
    {
        Activar();
    }

    public void Activar()
    {
        activo = true;
    }

    public void Desactivar()
    {
        activo = false;
    }

    public void Desarmar()
    {
        if (!activo) return;

        Desactivar();

        cabezaRb.isKinematic = false;
        cuerpoRb.isKinematic = false;
        blancoRb.isKinematic = false;
    }

    public void OnChildCollisionEnter(Collision collision)
    {
        // Desarmar clears activo, so head or body points are awarded at most once per dummy.
        if (!activo) return;

        Desarmar();

        // Only the first contact's collider name is checked, and any other name scores nothing.
        if(collision.contacts[0].thisCollider.name == "Cabeza")
        {
            tournamentManager.AgregarPuntos(10);
        }
        if (collision.contacts[0].thisCollider.name == "Cuerpo")
        {
            tournamentManager.AgregarPuntos(5);
        }
    }
}
