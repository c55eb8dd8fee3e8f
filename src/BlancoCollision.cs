/*
 * Scores arrow hits on one of four target kinds and triggers each kind's reaction. On a collision
 * with an arrow-tagged object, the arrow is parented to the target. Spinning and hinged targets
 * then score ring points by contact distance, the dummy is disarmed for fixed points, and the
 * balloon drops its target. Unless an early return is hit, a hit is then recorded on the player's
 * current destination. The tournament manager is looked up only in the "Torneo" scene, so
 * elsewhere every scoring and hit-count call is skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlancoCollision : MonoBehaviour
{
    TournamentManager tournamentManager;
    public enum Tipos
    {
        Giratorio,
        Munieco,
        Visagra,
        Globo
    };

    public Tipos tipo;
    

    float rootScale;
    /// <summary>
    /// Only the spinning target uses this, so that only its first hit schedules the reset.
    /// </summary>
    bool hadHit = false;

    public BlancoGiratorio blancoGiratorio;
    Munieco muniecoScript;
    GloboTorneo globoScript;

    /// <summary>
    /// Cleared on the dummy's first hit, so its 20 points and Desarmar happen once and later arrows
    /// return early.
    /// </summary>
    bool activo = false;

    private void Awake()
    {
        activo = true;
        if (SceneManager.GetActiveScene().name == "Torneo")
        {
            tournamentManager = GameObject.Find("TournamentManager").GetComponent<TournamentManager>();
        }
    }

    void Start()
    {
        if (tipo == Tipos.Giratorio)
        {
            // The spinning kind takes its ring scale from the BlancoGiratorio object, while the
            // others use their own local x scale.
            rootScale = blancoGiratorio.transform.localScale.x;
        }
        if (tipo == Tipos.Munieco)
        {
            rootScale = transform.localScale.x;
            muniecoScript = GetComponentInParent<Munieco>();
        }
        if (tipo == Tipos.Visagra)
        {
            rootScale = transform.localScale.x;
        }
        if (tipo == Tipos.Globo)
        {
            rootScale = transform.localScale.x;
            globoScript = GetComponentInParent<GloboTorneo>();
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Flecha" || col.transform.tag == "FlechaServer" || col.transform.tag == "FlechaClient")
        {
            // Parenting makes the stuck arrow follow the target as it moves, swings or falls.
            col.transform.SetParent(transform);

            // Todos actualizan puntaje menos el muñeco y el globo
            if (tipo != Tipos.Munieco && tipo != Tipos.Globo)
            {
                ContactPoint firstContact = col.contacts[0];
                CalcularPuntaje(firstContact, col.transform.tag);
            }

            if (tipo == Tipos.Giratorio)
            {
                // The ring score above has already been added, so repeat arrows still score but
                // skip the reset and the destination hit.
                if (hadHit)
                {
                    return;
                }
                else
                {
                    hadHit = true;
                    // Returns the hinge to its rest spring two seconds after the first hit.
                    blancoGiratorio.Invoke("Desactivar",2);
                }
            }

            if (tipo == Tipos.Munieco)
            {
                if (activo)
                {
                    activo = false;
                    if (tournamentManager)
                        tournamentManager.AgregarPuntos(20);
                    muniecoScript.Desarmar();
                }
                else
                {
                    return;
                }
            }

            // No guard here, so each arrow on the balloon adds 30 and calls Desactivar again.
            if (tipo == Tipos.Globo)
            {
                if (tournamentManager)
                    tournamentManager.AgregarPuntos(30);
                globoScript.Desactivar();
            }
            if (tournamentManager)
                PlayerMovement.instance.GetDestinoActual().GetComponent<DestinosCheck>().AgregarHit();
        }

        
    }

    /// <summary>
    /// Measures the distance from the contact point to this transform's position and returns the
    /// first of ten rings it falls inside, with radii scaled by rootScale. With rootScale 1 and a
    /// distance of 0.05, the 0.046 check fails and the 0.097 check passes, giving 8; beyond 0.444
    /// the score is 0.
    /// </summary>
    void CalcularPuntaje(ContactPoint c, string flechaTag)
    {
        float dist = Vector3.Distance(c.point, transform.position);
        int pts = 0;

        if (dist < 0.022 * rootScale)
        {
            pts = 10;
        }
        else if (dist < 0.046 * rootScale)
        {
            pts = 9;
        }
        else if (dist < 0.097 * rootScale)
        {
            pts = 8;
        }
        else if (dist < 0.146 * rootScale)
        {
            pts = 7;
        }
        else if (dist < 0.196 * rootScale)
        {
            pts = 6;
        }
        else if (dist < 0.246 * rootScale)
        {
            pts = 5;
        }
        else if (dist < 0.296 * rootScale)
        {
            pts = 4;
        }
        else if (dist < 0.345 * rootScale)
        {
            pts = 3;
        }
        else if (dist < 0.396 * rootScale)
        {
            pts = 2;
        }
        else if (dist < 0.444 * rootScale)
        {
            pts = 1;
        }
        else
        {
            pts = 0;
        }
        if (tournamentManager)
            tournamentManager.AgregarPuntos(pts);
        
    }
}
