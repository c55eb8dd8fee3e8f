/*
 * Relays arm animation callbacks to PlayerShoot, and starts the reload animation faster as the
 * player's Agility and the selected bow's BaseReloading rise.
 */
using UnityEngine;

public class Brazos : MonoBehaviour {


    public PlayerShoot playerShoot;
    public Animator animBrazos;

    public void RecargarArco() {
        playerShoot.ColocarFlecha();
    }

    public void ListoParaDisparar() {
        playerShoot.SetListoParaDisparar();
    }

    public void AnimarRecarga() {
        animBrazos.speed = 1 + Player.instance.Agility * 0.1f + Player.instance.SelectedBow.BaseReloading * 0.1f;
        animBrazos.SetTrigger("reload");
    }

}
