using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Lets the player drag a free or pro arrow icon onto the screen centre to load the bow.
/// </summary>
public class CarcajManager : MonoBehaviour {

    public Text flechasProValue;
    public RectTransform prefabFlechaFree;
    public RectTransform prefabFlechaPro;
    public Transform contenedor;
    public PlayerShoot playerShoot;
    RectTransform currentArrow;
    public GameObject uiPanelTutorial;

    // Use this for initialization
    private void Awake () {
        //Activar panel tutorial
        if (SceneManager.GetActiveScene().name == "practice_01") {
            // The tutorial only shows in practice_01. Setting it in Awake hides it before the
            // first frame elsewhere.
            uiPanelTutorial.SetActive(true);
        } else {
            uiPanelTutorial.SetActive(false);
        }
    }

    void Start () {
        //Obtiene referencia del player
        playerShoot = GameObject.Find("Jugador").GetComponentInChildren<PlayerShoot>();

        //Cantidad de flechas pro
        flechasProValue.text = "x" + Inventory.CountProArrows().ToString();
	}

    // Update is called once per frame
    void Update () {
        if(currentArrow == null) {
            return;
        }

        // While dragging, the icon follows the pointer in screen pixels.
        currentArrow.transform.position = Input.mousePosition;
    }

    //Empieza a hacer drag del botón
    public void DragStart (BaseEventData eventData) {

        //Obtiene el tipo de botón
        string buttonType = eventData.selectedObject.name;

        if (buttonType == "BotonFlechaFree") {
            //Crea flecha free
            currentArrow = Instantiate(prefabFlechaFree);
        }
        if (buttonType == "BotonFlechaPro") {
            // With no pro arrows no icon is made, so DragEnd returns early.
            if (Inventory.CountProArrows() <= 0) {
                //Si no hay flechas pro, sale del método
                return;
            }

            //Crea flecha pro
            currentArrow = Instantiate(prefabFlechaPro);
        }

        currentArrow.transform.SetParent(contenedor);
        currentArrow.localScale = new Vector3(1, 1, 1);
    }

    //Acaba de hacer drag del botón
    public void DragEnd (BaseEventData eventData) {
        if(currentArrow == null) {
            return;
        }

        //Obtiene el tipo de flecha
        string type = currentArrow.name;

        //Obtiene centro de la pantalla
        Vector2 centroPantalla = new Vector2(Screen.width / 2, Screen.height / 2);

        //Obtiene distancia del centro a dragEnd
        float distance = Vector2.Distance(centroPantalla, Input.mousePosition);

        // The drop radius scales with screen width: 50 px at 480 wide, 200 px at 1920. Integer
        // division truncates.
        int fixedDistance = (Screen.width * 50) / 480;

        if (distance < fixedDistance) {
            // Instantiate names copies after the prefab plus "(Clone)", so the prefabs must keep
            // these names.
            if(type == "BotonFlechaFree(Clone)" && playerShoot.loaded == false) {
                playerShoot.Recargar("free");
            }
            // A pro arrow is only charged when the bow actually reloads.
            if(type == "BotonFlechaPro(Clone)" && playerShoot.loaded == false) {
                playerShoot.Recargar("pro");
                //Resta 1 flecha pro
                RestarFlechaPro();
            }
        }

        //Destruye el icono
        Destroy(currentArrow.gameObject);
        // Cleared so Update stops moving it and a repeated DragEnd does nothing.
        currentArrow = null;
    }

    //Carga flecha desde el tutorial
    public void CargarFlecha (string flechaTipo) {
        if (flechaTipo == "FlechaFree" && playerShoot.loaded == false) {
            playerShoot.Recargar("free");
        }
        // The tutorial panel closes even if nothing was loaded.
        if (flechaTipo == "FlechaPro") {
            if (Inventory.CountProArrows() <= 0) {
                //Si no hay flechas pro, sale del método
                return;
            }

            if (playerShoot.loaded == false) {
                playerShoot.Recargar("pro");
                //Resta 1 flecha pro
                RestarFlechaPro();
            }
        }

        //Desactivar panel tutorial
        uiPanelTutorial.SetActive(false);
    }

    //Resta 1 flecha pro y actualiza el texto
    public void RestarFlechaPro () {
        //Resta 1 flecha pro
        Inventory.RemProArrows(1);

        //Actualiza número de texto
        flechasProValue.text = "x" + Inventory.CountProArrows().ToString();
    }
}
