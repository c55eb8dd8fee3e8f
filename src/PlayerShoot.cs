/*
 * Runs the bow's draw-and-release cycle from the camera object. Recargar starts the arm reload
 * animation, and Brazos then calls back ColocarFlecha to spawn the chosen arrow on the bow and
 * SetListoParaDisparar to allow firing. While Shoot is held, the Tension_V axis sets the draw and
 * the right hand's angle. Releasing either launches the arrow with force from that tension or
 * plays an empty click. Holding the draw steady for a while narrows the camera's field of view.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


public class PlayerShoot : MonoBehaviour {

    public Practice practiceScript;
    public Arco arco;
    public Transform prefab_flecha_free;
    public Transform prefab_flecha_pro;
    private string nextArrowType;
    private Quaternion manosStartRot;
    public Transform brazos;

    private Transform currentFlecha;
    public float tension;
    public bool loaded;
    private bool reloading;
    private bool ready_to_shoot;
    private bool game_over;
    private Camera cam;
    /// <summary>
    /// Tension as of the last check that saw a change over 0.05; steadiness is measured against it,
    /// not against the previous tick.
    /// </summary>
    private float tensionGuardada;
    /// <summary>
    /// concentrado zooms the camera in. concentrandose marks that the 1.5 s timer that sets it is
    /// already queued, so it is not queued again on every tick.
    /// </summary>
    private bool concentrado = false;
    private bool concentrandose = false;
	
	void Awake () {
        cam = GetComponent<Camera>();
        arco = GetComponentInChildren<Arco>();
	}

    void Start() {
        arco = GetComponentInChildren<Arco>();
        ColocarManosEnArco();
    }
	
	// Update is called once per frame
	void Update () {

		if (CrossPlatformInputManager.GetButton("Shoot")) {
            tension = -CrossPlatformInputManager.GetAxis("Tension_V");
            // Maps tension to the hand's roll: 0 gives -20 degrees and 1/3 or more gives 0,
            // clamped between the two.
            arco.manoDerecha.localRotation = Quaternion.Euler(0, 0, Mathf.Clamp(-20f + tension * 60f, -20f, 0f));
		} else {
            concentrado = false;
		}

        if (CrossPlatformInputManager.GetButtonDown("Shoot")) {
			arco.audioSource.PlayOneShot(arco.tenzandoArco);
            // Checks steadiness every 0.1 s while the button is held; cancelled on release.
            InvokeRepeating("CheckVariacionTensionParaPerdidaConcentracion", 0f, 0.1f);
		}

        if (CrossPlatformInputManager.GetButtonUp("Shoot")) {

            arco.audioSource.Stop();

            // No esta tensado el arco asi que no puede disparar
            if (ready_to_shoot) {
                Disparar();
            } else {
                arco.audioSource.PlayOneShot(arco.disparoVacio);
            }

		    tension = -CrossPlatformInputManager.GetAxis("Tension_V");
            CancelInvoke("CheckVariacionTensionParaPerdidaConcentracion");
           
		}

        if (arco.anim_arco) {
            arco.anim_arco.SetFloat("tension", tension);
        }

        // Lerping by Time.deltaTime*0.5 eases toward 20 degrees while concentrated, otherwise
        // toward 60 plus 10 per unit of tension, e.g. 65 at tension 0.5.
        if (concentrado) {
            AumentarFovCamera();
        } else {
            DisminuirFovCamera();
        }

	}

	void ColocarManosEnArco () {

        if (game_over) { return; }

        arco.manoDerecha.SetParent(arco.manoDerechaStartPos.transform);
        arco.manoDerecha.transform.localPosition = new Vector3(0, 0, 0);
	}

    void SoltarManoDerecha() {
        arco.manoDerecha.SetParent(arco.spawnFlecha.transform.parent.parent);
    }

    void AumentarFovCamera() {
        float newFov = Mathf.Lerp(cam.fieldOfView, 20f, Time.deltaTime * 0.5f);
        cam.fieldOfView = newFov;
    }

    void DisminuirFovCamera() {
        float newFov = Mathf.Lerp(cam.fieldOfView, 60f + tension * 10, Time.deltaTime * 0.5f);
        cam.fieldOfView = newFov;
    }

    void CheckVariacionTensionParaPerdidaConcentracion() {
        // Example: with 0.30 saved, 0.32 differs by 0.02 and counts as steady. 0.40 differs by
        // 0.10, which resets concentration and saves 0.40.
        float variacionTension = Mathf.Abs(tension - tensionGuardada);
        if (variacionTension > 0.05f) {
            concentrado = false;
            concentrandose = false;
            tensionGuardada = tension;
        }else {
            if (!concentrandose) {
                Invoke("ComenzarAConcentrarse", 1.5f);
            }
            concentrandose = true;
        }
    }

    void ComenzarAConcentrarse() {
        concentrado = true;
    }

    void Disparar() {

        arco.audioSource.PlayOneShot(arco.disparoFlecha);
        arco.anim_arco.SetTrigger("disparo");
        arco.anim_mano_derecha.SetTrigger("AbrirMano");

        SoltarManoDerecha();

		Rigidbody flechaRB = currentFlecha.GetComponent<Rigidbody>();
		currentFlecha.SetParent(null);
		flechaRB.useGravity = true;
		// Full power comes at tension 0.625 (0.625 * 1.6 = 1) and anything higher is capped at 1;
		// tension 0.5 gives 0.8 of basePower.
		float flechaPower = (tension * 1.6f);

        if (flechaPower > 1f) flechaPower = 1f;

		flechaRB.AddForce(flechaRB.transform.forward * arco.basePower * flechaPower, ForceMode.Impulse);
		flechaRB.transform.GetComponent<Flecha>().OnDisparo();
        currentFlecha.name = "flecha_disparada";
		ready_to_shoot = false;
		loaded = false;

        if (practiceScript) {
            practiceScript.RestarFlecha();
        }
	}

    /// <summary>
    /// Drops the loaded arrow under gravity with no added force, and still counts it as spent in
    /// practice mode.
    /// </summary>
    void CaerFlecha() {
        currentFlecha.SetParent(null);
        Rigidbody flechaRB = currentFlecha.GetComponent<Rigidbody>();
        flechaRB.useGravity = true;
        flechaRB.transform.GetComponent<Flecha>().OnDisparo();
        currentFlecha.name = "flecha_disparada";
        ready_to_shoot = false;

        if (practiceScript) {
            practiceScript.RestarFlecha();
        }

        loaded = false;
    }

	public void Recargar(string tipo) {

		// Ignored while a reload runs or an arrow is loaded, so repeated presses start only one
		// animation.
		if (reloading || loaded) { return; }
		reloading = true;
		brazos.GetComponent<Brazos>().AnimarRecarga();
        nextArrowType = tipo;

		if (arco) {
			arco.audioSource.PlayOneShot(arco.audioRecarga, 0.3f);
		}
	}

	/// <summary>
	/// Clears reloading before spawning. The arrow type is the one given to the last Recargar,
	/// "free" or "pro".
	/// </summary>
	public void ColocarFlecha () {

        ColocarManosEnArco();

        Transform flecha = null;

		reloading = false;

        if (nextArrowType == "free") {
            flecha = Instantiate(prefab_flecha_free, arco.spawnFlecha.position, arco.spawnFlecha.rotation);
        }

        if (nextArrowType == "pro") {
            flecha = Instantiate(prefab_flecha_pro, arco.spawnFlecha.position, arco.spawnFlecha.rotation);
        }

		flecha.name = "flecha";
        // Parented to the spawn point so it follows the bow until Disparar unparents it.
        flecha.SetParent(arco.spawnFlecha);
        currentFlecha = flecha;
		loaded = true;
        ColocarManosEnArco();
        
    }

    public void SetListoParaDisparar() {
        ready_to_shoot = true;
    }

    public void GameOver() {
        game_over = true;
    }
}
