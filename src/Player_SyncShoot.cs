using UnityEngine;
using UnityEngine.Networking;

public class Player_SyncShoot : NetworkBehaviour {
	
	public Transform flecha_prefab;

	/// <summary>
	/// Only the shooter's copy sends the shot: the host uses an Rpc, a guest a Command, so the
	/// other side replays the same launch.
	/// </summary>
	public void Disparar(float fuerza, Vector3 direccion){

		if (!isLocalPlayer) {
			return;
		}

		if (isServer) {
			//El jugador que lanzó la flecha es el Server
			RpcDispararFlechaEnCliente(fuerza,direccion);
		} 
		else 
		{
			//El jugador que lanzó la flecha es el Cliente
			CmdDispararFlechaEnServer(fuerza,direccion);
		}

	}

	[Command]
	void CmdDispararFlechaEnServer(float fuerza, Vector3 direccion){

		if (isLocalPlayer) {
			return;
		}
		//Encuentro la flecha en la cual estoy parado
		Transform myFlecha = GameObject.Find("PlayerClient").GetComponentInChildren<Flecha>().transform;

		myFlecha.tag = "FlechaClient";

		Rigidbody flechaRB = myFlecha.GetComponent<Rigidbody>();

		// Unparent before adding the impulse so the arrow flies on its own instead of moving with
		// the player.
		myFlecha.SetParent (null);
		flechaRB.useGravity = true;
		flechaRB.AddForce(direccion * fuerza, ForceMode.Impulse);

		flechaRB.transform.GetComponent<Flecha> ().OnDisparo ();

	}

	[ClientRpc]
	void RpcDispararFlechaEnCliente(float fuerza, Vector3 direccion){

		if (isLocalPlayer) {
			return;
		}
		//Encuentro la flecha en la cual estoy parado
		Transform myFlecha = GameObject.Find("PlayerServer").GetComponentInChildren<Flecha>().transform;

		myFlecha.tag = "FlechaServer";

		Rigidbody flechaRB = myFlecha.GetComponent<Rigidbody>();

		myFlecha.SetParent (null);
		flechaRB.useGravity = true;
		flechaRB.AddForce(direccion * fuerza, ForceMode.Impulse);

		flechaRB.transform.GetComponent<Flecha> ().OnDisparo ();

	}

}
