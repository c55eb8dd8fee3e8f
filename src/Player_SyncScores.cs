using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Player_SyncScores : NetworkBehaviour {

	public Text scoreOwn;
	public Text scoreRival;

	int puntajeTotal;

	void Awake () {
		scoreOwn = GameObject.Find ("PanelYourScore/scoreText").GetComponent<Text> ();
		scoreRival = GameObject.Find ("PanelRivalScore/scoreText").GetComponent<Text> ();
	}

	/// <summary>
	/// Only the local player's copy counts points. The running total is sent, not the delta, so the
	/// rival label is overwritten rather than added to.
	/// </summary>
	public void RecibirPuntaje(int puntos){
		
		if (isLocalPlayer) {
			puntajeTotal += puntos;

			if (this.isServer) {
				//El tipo que lanzó la flecha es el Servidor, da el punto al Client.
				scoreOwn.text = puntajeTotal.ToString ();
				RpcAvisarPuntajeAlClient (puntajeTotal);

			} else {
				//El tipo que lanzó la flecha Es el Cliente, da el punto al Servidor.
				scoreOwn.text = puntajeTotal.ToString ();
				CmdAvisarPuntajeAlServer (puntajeTotal);
			}
		}


	}

	[Command]
	void CmdAvisarPuntajeAlServer(int _puntajeTotal){

		if (isLocalPlayer) {
			return;
		}

		scoreRival.text = _puntajeTotal.ToString ();

	}

	[ClientRpc]
	void RpcAvisarPuntajeAlClient(int _puntajeTotal){

		// The host runs this Rpc too; skipping its own player keeps its score out of the rival
		// label.
		if (isLocalPlayer) {
			return;
		}

		scoreRival.text = _puntajeTotal.ToString (); 

	}
}
