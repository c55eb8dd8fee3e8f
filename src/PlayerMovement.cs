/*
 * Moves the player along an ordered list of destinations, taken from the children of a container,
 * and stops at each one until asked to go on. A destination's own children tagged "Destino" are
 * waypoints. IrHaciaDestinoEspecifico and IrHaciaSiguienteDestino rebuild that waypoint list, and
 * Update walks it in order before heading for the destination itself. Speed and turn rate scale
 * with debugSpeed and the player's Velocity. The current speed drives the walk animation and
 * footstep volume. A static instance is kept for other scripts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour {


    public static PlayerMovement instance;
    public Transform contenedorDestinos;
    public float debugSpeed;

    public AudioClip audioFootStepGroundGrass;
    public AudioClip audioFootStepGroundSnow;
    public AudioClip audioFootStepFloorWood;




	List<Transform> listaDestinos = new List<Transform>();
	/// <summary>
	/// Waypoints of the current destination only: rebuilt on each new destination and emptied once
	/// the last one is reached.
	/// </summary>
	List<Transform> listaPaths = new List<Transform>();

	int indexDestino = 0;
	bool irHaciaDestino;
	float distanciaHaciaElDestino;

	int indexPath = 0;
	bool irHaciaPath;
	float distanciaHaciaElPath;

	/// <summary>
	/// Shared by the movement, AnimarCaminata and PlayFootStepSound. It is the distance to the
	/// destination divided by 2 and clamped to 0..1, so it drops below 1 only within the last 2
	/// units.
	/// </summary>
	float velocidad;

    AudioSource audioSource;
    Animator jugadorAnimator;
    AudioClip audioFootStep;

	
	void Awake () {
        instance = this;
        audioSource = GetComponent<AudioSource>();
        jugadorAnimator = GetComponent<Animator>();

		if (contenedorDestinos) {
			ConfigurarListaDestinos();
		}
	}

	/// <summary>
	/// Appends the container's children in sibling order without clearing first, so another call
	/// after Awake lists every destination twice.
	/// </summary>
	public void ConfigurarListaDestinos() {

		for (int i = 0; i < contenedorDestinos.childCount; i++) {
			listaDestinos.Add(contenedorDestinos.GetChild(i));
		}
		
	}


    void ConfigurarListaPaths() {
        // Paths left from an earlier destination are dropped. With no children, or none tagged
        // "Destino", the player goes straight to the destination.
        listaPaths.Clear();
        if (listaDestinos[indexDestino].childCount == 0) {
            irHaciaPath = false;
            return;
        }

        for (int i = 0; i < listaDestinos[indexDestino].childCount; i++) {

            if (listaDestinos[indexDestino].GetChild(i).tag == "Destino") {
                listaPaths.Add(listaDestinos[indexDestino].GetChild(i));
            }

        }

        if (listaPaths.Count == 0) {
            irHaciaPath = false;
        }


    }

	void Update () {


        if (GameSettings.aimOption == GameSettings.AimOptions.Gyroscope && Input.gyro.enabled) {
            transform.Rotate(0, -Input.gyro.rotationRateUnbiased.y, 0);
        }

        // Waypoints come first: MoverHaciaPath runs until IrHaciaSiguientePath clears irHaciaPath,
        // then MoverHaciaDestino finishes the approach.
        if (irHaciaDestino) {
			if (irHaciaPath) {
				MoverHaciaPath();
			} else {
				MoverHaciaDestino();
			}

            AnimarCaminata();

        }

	}

    /// <summary>
    /// Both flags are set before ConfigurarListaPaths, which turns irHaciaPath off again when the
    /// destination has no waypoints.
    /// </summary>
    public void IrHaciaDestinoEspecifico(int nro) {

        irHaciaDestino = true;
        irHaciaPath = true;
        indexDestino = nro;
        indexPath = 0;

        ConfigurarListaPaths();


    }

    public void IrHaciaSiguienteDestino() {

        // Stays on the last destination: with 3 destinations, index 2 is the end and the call only
        // logs.
        if (indexDestino >= listaDestinos.Count - 1) {
            Debug.Log("[PlayerMovement] No hay mas destinos.");
            return;
        }

        indexDestino++;
        indexPath = 0;
        irHaciaDestino = true;
        irHaciaPath = true;
        ConfigurarListaPaths();

    }


    void IrHaciaPathEspecifico(int nro) {
        irHaciaPath = true;
        indexPath = nro;
    }


    void IrHaciaSiguientePath() {
        // After the last waypoint the list is cleared and irHaciaPath dropped, so the next Update
        // uses MoverHaciaDestino.
        if (indexPath >= listaPaths.Count - 1) {
            Debug.Log("[PlayerMovement] No hay mas paths. Llendo a destino.");
            irHaciaPath = false;
            listaPaths.Clear();
            return;
        }

        indexPath++;
        irHaciaPath = true;


    }



	void MoverHaciaDestino() {
		distanciaHaciaElDestino = Vector3.Distance(transform.position, listaDestinos[indexDestino].position);

		// Example: 1 unit away gives 0.5 and halves the step; at 2 units or more the full 0.05
		// times the multipliers is used. The step is per frame, not scaled by Time.deltaTime.
		velocidad = Mathf.Clamp01(distanciaHaciaElDestino / 2.0f);

		transform.rotation = Quaternion.Lerp(transform.rotation, listaDestinos[indexDestino].rotation, Time.deltaTime * debugSpeed * (1f+Player.instance.Velocity*0.2f));

		transform.position = Vector3.MoveTowards(transform.position, listaDestinos[indexDestino].position, (0.05f * velocidad) * debugSpeed * (1f + Player.instance.Velocity * 0.2f));

		if (distanciaHaciaElDestino < 0.05f) {
			irHaciaDestino = false;
		}
	}

	void MoverHaciaPath() {


		distanciaHaciaElDestino = Vector3.Distance(transform.position, listaDestinos[indexDestino].position);
		distanciaHaciaElPath = Vector3.Distance(transform.position, listaPaths[indexPath].position);

		// Speed comes from the final destination, not the waypoint. The waypoint step below does
		// not use it, so here it only feeds the walk animation and footstep volume.
		velocidad = Mathf.Clamp01(distanciaHaciaElDestino / 2.0f);

		transform.rotation = Quaternion.Lerp(transform.rotation, listaPaths[indexPath].rotation, (Time.deltaTime * 0.66f) * debugSpeed * (1f + Player.instance.Velocity * 0.2f));

        transform.position = Vector3.MoveTowards(transform.position, listaPaths[indexPath].position, (0.05f) * debugSpeed * (1f + Player.instance.Velocity * 0.2f));

		// Distance is measured before the move, so the switch happens on the frame after
		// MoveTowards lands on the waypoint.
		if (distanciaHaciaElPath < 0.01f) {		
			IrHaciaSiguientePath();
		} 
    

	}


    void AnimarCaminata() {
        // Walking shows only above half speed, that is, more than 1 unit from the destination.
        if (velocidad > 0.5) {
            jugadorAnimator.SetBool("Caminando", true);
        } else {
            jugadorAnimator.SetBool("Caminando", false);
            audioSource.pitch = 1;
        }
    }

 //*****************
 // Music
 //*****************
    void SwitchFootStep(AudioClip footStepAudioFX) {
        audioFootStep = footStepAudioFX;
    }

    /// <summary>
    /// Raycasts straight down and picks a clip by the floor's tag; with no hit or another tag, the
    /// previous clip is kept. Volume is velocidad, so steps fade near the destination.
    /// </summary>
    public void PlayFootStepSound() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit)) {
            if (hit.transform.tag == "FloorGrass") {
                SwitchFootStep(audioFootStepGroundGrass);
            }
            if (hit.transform.tag == "FloorSnow") {
                SwitchFootStep(audioFootStepGroundSnow);
            }
            if (hit.transform.tag == "FloorWood") {
                SwitchFootStep(audioFootStepFloorWood);
            }

        }

        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.PlayOneShot(audioFootStep, velocidad);
    }


    public Transform GetDestinoActual() {
        return listaDestinos[indexDestino];
    }


}
