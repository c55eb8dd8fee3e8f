/*
 * Keeps bow tension and arm animations in step across the network: the local player sends its
 * tension each FixedUpdate into a server SyncVar that every copy writes to its tension animator,
 * while arm triggers go by RPC from the server or Command from a client.
 */
using UnityEngine;
using UnityEngine.Networking;
public class Player_SyncAnimation : NetworkBehaviour
{
	public PlayerShoot playerShoot;

	[SerializeField]
	private Animator animBrazos;
	[SerializeField]
	private Animator animTension;

	[SyncVar]
	private float tensionArco;

	void Update(){
			animTension.SetFloat("tension", tensionArco);
	}

	void FixedUpdate(){
		// Runs on every copy, but TransmitTension only sends for the local player.
		TransmitTension (playerShoot.tension);
	}
		
	public void AnimarBrazos(string trigger){
		if (isServer) {
			RpcAnimarEnCliente (trigger);
		} else {
			CmdAnimarEnServidor (trigger);
		}
	}
	[Command]
	public void CmdAnimarEnServidor(string trigger){
		if (isLocalPlayer) {
			return;
		}
		animBrazos.SetTrigger (trigger);
	}
	[ClientRpc]
	void RpcAnimarEnCliente(string trigger){
		if (isLocalPlayer) {
			return;
		}
		animBrazos.SetTrigger (trigger);
	}


	[Command]
	void CmdProvideTensionToServer(float tension){
		tensionArco = tension;
	}
	[ClientCallback]
	void TransmitTension(float tension){
		if (isLocalPlayer) {
			CmdProvideTensionToServer (tension);
		} 

	}

}
