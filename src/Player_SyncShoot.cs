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
			RpcDestroyFlechaEnCliente(fuerza,direccion);
		} 
		else 
		{
			//El jugador que lanzó la flecha es el Cliente
			CmdDestroyFlechaEnServer(fuerza,direccion);
		}

	}

	[Command]
	void CmdDestroyFlechaEnServer(float fuerza, Vector3 direccion){

		if (isLocalPlayer) {
			return;
		}
		//Encuentro la flecha en la cual estoy parado
		Transform myFlecha = GameObject.Find("PlayerClient").GetComponentInChildren<Flecha>().transform;

		myFlecha.tag = "FlechaClient";

		Rigidbody ridigflecha = myFlecha.GetComponent<Rigidbody>();

		// Unparent before adding the impulse so the arrow flies on its own instead of moving with
		// the player.
		myFlecha.SetParent (null);
		ridigflecha.useGravity = true;
		ridigflecha.AddForce(direccion * fuerza, ForceMode.Impulse);

		ridigflecha.transform.GetComponent<Flecha> ().OnDisparo ();

	}

	[ClientRpc]
	void RpcDestroyFlechaEnCliente(float fuerza, Vector3 direccion){

		if (isLocalPlayer) {
			return;
		}
		//Encuentro la flecha en la cual estoy parado
		Transform myFlecha = GameObject.Find("PlayerServer").GetComponentInChildren<Flecha>().transform;

		myFlecha.tag = "FlechaServer";

		Rigidbody ridigflecha = myFlecha.GetComponent<Rigidbody>();

		myFlecha.SetParent (null);
		ridigflecha.useGravity = true;
		ridigflecha.AddForce(direccion * fuerza, ForceMode.Impulse);

		ridigflecha.transform.GetComponent<Flecha> ().OnDisparo ();

	}

}
