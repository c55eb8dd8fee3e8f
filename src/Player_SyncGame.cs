/*
 * Runs turn order and scores for a two-player match between objects named PlayerServer and
 * PlayerClient. Awake finds the score texts and versus panel by scene path, and the host's local
 * player starts the first turn once both players exist. Turn changes and locally computed score
 * totals go to the other side by RPC from the host or Command from the client, where the receiving
 * copy applies them.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class Player_SyncGame : NetworkBehaviour
{
	public GameObject panelVs;
	public Text scoreOwn;
	public Text scoreRival;
	public PlayerShoot playerShoot;
	private int puntajeTotal;
	public string turnoDe;


	void Awake(){
		scoreOwn = (GameObject.Find ("PanelYourScore/scoreText")).GetComponent<Text> ();
		scoreRival = (GameObject.Find ("PanelRivalScore/scoreText")).GetComponent<Text> ();
		panelVs = GameObject.Find ("PanelVs");
	}

	void Update () {
		if (isLocalPlayer && isServer && GameObject.Find("PlayerServer") && GameObject.Find("PlayerClient")) {
			if (turnoDe == string.Empty) {
				CambiarTurno ();
			} 

		}
	}
	public override void OnStartLocalPlayer(){
		GameObject.Find ("PanelVs").SetActive (false);
	}

	public void CambiarTurno(){
		// Empty or PlayerClient gives PlayerServer, anything else gives PlayerClient, so the first
		// turn is always PlayerServer's.
		if (turnoDe == "PlayerClient" || turnoDe == string.Empty) {
			turnoDe = "PlayerServer";
		} else {
			turnoDe = "PlayerClient";
		}

		if (isServer) {
			RpcSyncTurnoAlPlayerServerRemoto(turnoDe);
		} else {
			CmdSyncTurnoAlPlayerServerEnServer(turnoDe);
		}
	}

	[ClientRpc]
	void RpcSyncTurnoAlPlayerServerRemoto(string turno){
		if (isLocalPlayer) {
			return;
		}
		GameObject.Find ("PlayerClient").GetComponent<Player_SyncGame> ().turnoDe = turno;
	}
	[Command]
	void CmdSyncTurnoAlPlayerServerEnServer(string turno){
		if (isLocalPlayer) {
			return;
		}
		GameObject.Find ("PlayerServer").GetComponent<Player_SyncGame> ().turnoDe = turno;
	}
		

	public void RecibirPuntaje(int puntos){
		if (isLocalPlayer) {
			// The running total, not the increment, is sent, so points of 10 then 5 send 15 and
			// the rival text is simply overwritten.
			puntajeTotal = puntajeTotal + puntos;
			if (isServer) {
				scoreOwn.text = puntajeTotal.ToString ();

				RpcAvisarPuntajeAlClient (puntajeTotal);
			} else {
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
		scoreRival.text = _puntajeTotal.ToString();
	}
	[ClientRpc]
	void RpcAvisarPuntajeAlClient(int _puntajeTotal){
		if (isLocalPlayer) {
			return;
		}
		scoreRival.text = _puntajeTotal.ToString();
		}

}
