using UnityEngine;
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

/// <summary>
/// Spawns the player's bow under jugadorContenedorArco and then enables the control components.
/// </summary>
public class Jugador : MonoBehaviour
{
    public List<GameObject> bows;
    public Transform jugadorContenedorArco; //Contenedor en el que instanciamos al jugador

    public PlayerMovement playerMovement;
    public PlayerAim playerAim;
    public PlayerShoot playerShoot;
    public Brazos playerBrazos;

    void Start()
    {
        //Instanciamos el Arco del jugador
        if (Player.instance.SelectedBow == null)                         //Instanciar si es usuario nuevo (No tiene un arco seleccionado)
        {
            // With no selection, the first prefab in bows is the default bow and is also recorded
            // as the selection, so bows must not be empty.
            GameObject bow = Instantiate(bows[0]);       //Instanciar el primer arco de la lista
            bow.transform.SetParent(jugadorContenedorArco);             //Asignar el nuevo objeto creado instanciado como hijo de Jugador
            // SetParent keeps the world pose by default, so the local transform is reset to sit
            // the bow exactly on the container.
            bow.transform.localPosition = new Vector3(0, 0, 0);
            bow.transform.localEulerAngles = new Vector3(0, 0, 0);

            //Seleccionamos el arco exacto del inventario recien comprado
            Player.instance.SelectedBow = BowList.Select(bows[0].GetComponent<Arco>().id);
        }
        else                                                    //Instanciar el arco seleccionado por el usuario (si tiene uno o mas arcos comprados y con un arco seleccionado)
        {                                                       //Aqui si es un usario recurrente y selecciono un arco en la tienda x (o los compro y listo)
            // Matches prefabs by Arco id and the first match wins. If no prefab matches, no bow is
            // spawned, yet the components below are still enabled.
            foreach (GameObject bow in bows)                    //Recorremos la lista de todo el juego y no del inventario del jugador, pues tiene que ser igual a esta
            {
                if (bow.GetComponent<Arco>().id == Player.instance.SelectedBow.Id)
                {
                    GameObject selectBow = Instantiate(bow);
                    selectBow.transform.SetParent(jugadorContenedorArco); //Lo instanciamos dependiendo de la referencia nacida de recorrer la lista de BOWS
                    selectBow.transform.localPosition = new Vector3(0, 0, 0);
                    selectBow.transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                }
            }
        }

        //Activamos algunos componentes del jugador
        playerMovement.enabled = true;
        // These run on both branches, whether or not a bow was instantiated.
        playerAim.enabled = true;
        playerShoot.enabled = true;
        playerBrazos.enabled = true;
    }
}
