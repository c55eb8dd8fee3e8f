/*
 * A pop-up target whose difficulty, read once in Awake, sets its points and how long it stays up.
 * Subir raises it and schedules Bajar. PermitirHit and BloquearHit open and close the window in
 * which an arrow scores. Closing the window asks the MaquinaTargetDown to schedule another rise
 * unless one is pending. A scoring hit cancels the pending Bajar and sends the points to
 * targetInformarHit.
 */
using UnityEngine;

public class TargetMovible : MonoBehaviour {

    public enum Dificultades {
        Facil,
        Medio,
        Dificil
    }

    public bool permitirHit;

    Animator animator;

    public Dificultades dificultad;

    public MaquinaTargetDown maquinaTargetDown;
    public Transform targetInformarHit;
    float tiempoActivo;
    int puntosPorGolpearme;

	void Awake () {
        animator = transform.GetComponent<Animator>();

        if (dificultad == Dificultades.Facil) {
            puntosPorGolpearme = 10;
            tiempoActivo = 4f;
        }

        if (dificultad == Dificultades.Medio) {
            puntosPorGolpearme = 30;
            tiempoActivo = 4f;
        }

        if (dificultad == Dificultades.Dificil) {
            puntosPorGolpearme = 100;
            tiempoActivo = 5f;
        }
	}

    public void Subir() {
        animator.SetTrigger("up");
        Invoke("Bajar", tiempoActivo);
    }

    public void Bajar() {
        animator.SetTrigger("down");
        maquinaTargetDown.subidaProgramada = false;
    }

    public void PermitirHit() {
        permitirHit = true;
    }

    public void BloquearHit() {
        permitirHit = false;
        if (!maquinaTargetDown.subidaProgramada) {
            maquinaTargetDown.ProgramarSubidaTarget();
        }
    }

    void Hit() {
        CancelInvoke();
        animator.SetTrigger("hit");
        maquinaTargetDown.subidaProgramada = false;
        targetInformarHit.SendMessage("RecibirPuntaje", puntosPorGolpearme);
    }


    /// <summary>
    /// Arrows are destroyed on contact even while hits are blocked; only an open window scores.
    /// </summary>
    void OnChildCollisionEnter(Collision collision) {

        // Que nos haya dado la flecha y ademas que no estemos bloqueados
        if (collision.collider.tag == "Flecha") {
            Destroy(collision.gameObject);
            if (permitirHit) {
                Hit();
            }
        }       
    }
}
