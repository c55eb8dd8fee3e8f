/*
 * Moves a balloon that carries a target. Activar makes the body dynamic, enables its constant
 * force and, after 7 seconds, flips the force direction every 5 seconds. Desactivar detaches the
 * child target, disables its script and lets its rigidbody fall under gravity.
 */
using UnityEngine;

public class GloboTorneo : MonoBehaviour
{
    ConstantForce cForce;

    Rigidbody rb;

    BlancoCollision blancoScript;

    private void Awake()
    {
        cForce = GetComponent<ConstantForce>();
        rb = GetComponent<Rigidbody>();
        blancoScript = GetComponentInChildren<BlancoCollision>();
    }

    public void Activar()
    {
        cForce.enabled = true;
        rb.isKinematic = false;
        // The method is called by name, so renaming CambiarSentido breaks this silently.
        InvokeRepeating("CambiarSentido",7f,5);
    }

    public void Desactivar()
    {
        Rigidbody blancoGiratorioRb = blancoScript.transform.GetComponent<Rigidbody>();

        blancoScript.transform.SetParent(null);
        blancoScript.enabled = false;

        blancoGiratorioRb.isKinematic = false;
        blancoGiratorioRb.useGravity = true;
    }

    /// <summary>
    /// Starts false, so the first flip applies the second force.
    /// </summary>
    bool sentidoFlag;

    public void CambiarSentido()
    {
        if (sentidoFlag)
        {
            cForce.force = new Vector3(-0.2f, 5.8f, 0.8f);
            sentidoFlag = false;
            print("Cambiando sentido: izquierda");
        }
        else
        {
            cForce.force = new Vector3(-0.1f, 5.7f, -1f);
            sentidoFlag = true;
            print("Cambiando sentido: derecha");
        }
    }
}
