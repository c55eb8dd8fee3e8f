/*
 * Copies a bow's stats from BowList using the id set in the inspector. In any scene except
 * main_menu, it then finds the arrow spawn point, hand transforms, animators and audio source by
 * path. Stats are filled on every Start, so the inspector id must name a bow that BowList knows.
 * In the main menu only the stats load, so the inspector-linked hands and audio source keep their
 * inspector values there.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Arco : MonoBehaviour {

    // Vinculado desde el inspector
    public string id;
    [HideInInspector] public string nombre;
    [HideInInspector] public float basePower;
    [HideInInspector] public float baseStability;
    [HideInInspector] public float baseReloading;
    [HideInInspector] public int price;
    [HideInInspector] public string description;
    [HideInInspector] public RequiredStats requiredStats;
    [HideInInspector] public Transform spawnFlecha;
    [HideInInspector] public Transform manoDerechaStartPos;
    public Transform manoIzquierdaStartPos;
    public Transform manoIzquierda;
    public Transform manoDerecha;
    [HideInInspector] public Animator anim_arco;
    [HideInInspector] public Animator anim_mano_derecha;
    public AudioSource audioSource;
    public AudioClip tenzandoArco;
    public AudioClip disparoFlecha;
    public AudioClip disparoVacio;
    public AudioClip audioRecarga;

    // Use this for initialization
    void Start () {
        ConfigurarPropiedades();
        if (SceneManager.GetActiveScene().name != "main_menu") {
            ConfigurarComponentes();
        }
    }

    void ConfigurarPropiedades() {
        Bow bowById = BowList.Select(id);
        nombre = bowById.Nombre;
        price = bowById.Price;
        description = bowById.Description;
        basePower = bowById.BasePower;
        baseStability = bowById.BaseStability;
        baseReloading = bowById.BaseReloading;
        requiredStats = bowById.RequiredStats;
    }

    void ConfigurarComponentes() {
        // Paths are built from this object's current name, so the children under Trador must keep
        // these exact names. If one is missing, GameObject.Find returns null and reading
        // .transform throws.
        spawnFlecha = GameObject.Find(transform.name + "/Trador/SpawnFlecha").transform;
        manoDerechaStartPos = GameObject.Find(transform.name + "/Trador/ManoDerechaStartPos").transform;
        manoIzquierdaStartPos = GameObject.Find(transform.name + "/ManoIzquierdaStartPos").transform;
        manoIzquierda = GameObject.Find(transform.name + "/ManoIzquierdaStartPos/ManoIzquierda").transform;
        manoDerecha = GameObject.Find(transform.name + "/Trador/ManoDerechaStartPos/ManoDerecha").transform;
        // The shot-point meter is hidden when the bow is set up.
        GameObject.Find(transform.name + "/Trador/MedidorPuntoDeTiro").SetActive(false);
        anim_arco = GetComponent<Animator>();
        anim_mano_derecha = manoDerecha.GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }
}
