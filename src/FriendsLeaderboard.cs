/*
 * Builds a Facebook-friends leaderboard from a GameSparks social request, one
 * FriendLeaderboardEntry row per shown entry, and keeps a static name-to-board dictionary so other
 * code can refresh a board by its leaderboard_name. Enabling the board reloads it, and every load
 * first destroys the old rows. Rows can hide the local player, show a Challenge or Waiting button
 * from the response's scriptData, and dim the local player's row. While logged out of Facebook the
 * board shows a login message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
public class FriendsLeaderboard : MonoBehaviour
{
	
	public string leaderboard_name;
	/// <summary>
	/// When true, each row shows either the Challenge or the Waiting button; when false both are
	/// hidden.
	/// </summary>
	public bool mostrarBotonChallenge;
	/// <summary>
	/// When true, the local player's own entry gets no row.
	/// </summary>
	public bool ocultarJugadorActual;
	public GameObject buttonLogin;
	public GameObject buttonInvite;
	public Text statusText;
	public RectTransform entryPrefab;
	public Transform entryContainer;
	/// <summary>
	/// Set for the length of one request so overlapping GetLeaderboard calls are ignored; cleared
	/// at the end of the response callback.
	/// </summary>
	public bool isLoading;
	public int cantidadResultados = 2;

	public static  Dictionary<string, FriendsLeaderboard> instance = new Dictionary<string, FriendsLeaderboard>();

	private void Awake()
	{
		// A second board with the same name destroys itself, so the dictionary always points at
		// the first live one registered; a destroyed board's entry is taken over.
		if(instance.ContainsKey(leaderboard_name) == false || instance[leaderboard_name] == null)
		{
			instance[leaderboard_name] = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void OnEnable()
	{
		GetLeaderboard();
	}
	
	/// <summary>
	/// Runs every physics step once GameSparks is available, so the login and invite buttons follow
	/// the Facebook login state without an event.
	/// </summary>
	private void FixedUpdate() {
		if (GameSparks.Core.GS.Available) {
			if (!Facebook.Unity.FB.IsLoggedIn) {
				buttonLogin.SetActive(true);
				buttonInvite.SetActive(false);
			} else {
				buttonLogin.SetActive(false);
				buttonInvite.SetActive(true);
			}
		}
	}
	
	public void GetLeaderboard()
	{
		if(isLoading)
		{
			return;
		}
		// The logged-out path leaves isLoading false, so a call after logging in still goes
		// through.
		if(!Facebook.Unity.FB.IsLoggedIn)
		{
			statusText.gameObject.SetActive(true);
			statusText.text = "Login with Facebook to get your friends leaderboard.";
			statusText.text = LanguageSystem.GetTrad("leader_top_5_msg_login_with_fb");
			ClearLeaderboard();
			return;
		}
	
		isLoading = true;
		ClearLeaderboard();
		
		Debug.Log("[GameSparksManager] Waiting for leaderboard...");
		
		statusText.gameObject.SetActive(true);
		statusText.text = "Waiting for leaderboard...";
		statusText.text = LanguageSystem.GetTrad("leader_top_5_msg_waiting");
		
		new SocialLeaderboardDataRequest()
			.SetEntryCount(cantidadResultados)
				.SetLeaderboardShortCode("GLOBAL_LEADERBOARD")
					.Send((response) => {
						
						// Unity's null check: if statusText has been destroyed, the callback ends
						// here without touching the UI.
						if(!statusText)
						{
							return;
						}
						if (!response.HasErrors)
						{
							statusText.gameObject.SetActive(false);

							// Counts every returned entry, including a hidden local player, so the
							// play-to-get-on-leaderboard text appears only when the response holds
							// no entries at all.
							int count = 0;
							foreach (var entry in response.Data)
							{
								count++;
								int rank = (int)entry.Rank.Value;
								string name = entry.UserName;
								string exp =  entry.JSONData["EXP"].ToString();
								
								string id = entry.UserId;
								string facebookId = entry.ExternalIds.GetString("FB");
								
								// ocultar jugador actual
								if(id == Player.instance.Id && ocultarJugadorActual)
								{
									
								}
								else
								{
									RectTransform newGameObject = Instantiate(entryPrefab);
									
									newGameObject.transform.SetParent(entryContainer);
									
									newGameObject.anchoredPosition3D = new Vector3(0,0,0);
									newGameObject.localScale = new Vector3(1,1,1);
									
									newGameObject.GetComponent<FriendLeaderboardEntry>().userName = name;
									newGameObject.GetComponent<FriendLeaderboardEntry>().rankPos = rank.ToString();
									newGameObject.GetComponent<FriendLeaderboardEntry>().id = id;
									newGameObject.GetComponent<FriendLeaderboardEntry>().facebookId = facebookId;
									newGameObject.GetComponent<FriendLeaderboardEntry>().exp = int.Parse(exp);
									
									if(mostrarBotonChallenge)
									{
										// scriptData.challenges is keyed by friend id; a blank
										// first value means no pending challenge with that friend,
										// so Challenge is offered, otherwise Waiting.
										var json = SimpleJSON.JSON.Parse(response.JSONString);
										
										var challenges =json["scriptData"]["challenges"][id][0].Value.ToString();
										if(challenges == " " || challenges == string.Empty || challenges == null)
										{
											newGameObject.GetComponent<FriendLeaderboardEntry>().buttonChallenge.SetActive(true);
											newGameObject.GetComponent<FriendLeaderboardEntry>().buttonWaiting.SetActive(false);
										}
										else
										{
											newGameObject.GetComponent<FriendLeaderboardEntry>().buttonChallenge.SetActive(false);
											newGameObject.GetComponent<FriendLeaderboardEntry>().buttonWaiting.SetActive(true);
										}
									}
									else
									{
										newGameObject.GetComponent<FriendLeaderboardEntry>().buttonChallenge.SetActive(false);
										newGameObject.GetComponent<FriendLeaderboardEntry>().buttonWaiting.SetActive(false);
									}


									// The own row exists here only when ocultarJugadorActual is
									// false, and is dimmed to alpha 0.3.
									if(id == Player.instance.Id)
									{
										Image img = newGameObject.GetComponent<Image>();
										
										Color col = img.color;
										col.a = 0.3f;
										
										img.color = col;
									}
								}
							}
							
							if (count == 0)
							{
								statusText.gameObject.SetActive(true);
								statusText.text = "Play to get on leaderboard!";
								statusText.text = LanguageSystem.GetTrad("leader_top_5_msg_play_to_get");
							}
						}
						else
						{
							statusText.gameObject.SetActive(true);
							
							// NOTSOCIAL on currentUser gets its own invite-friends message; every
							// other error gets the generic one.
							if(response.Errors.GetString("currentUser") == "NOTSOCIAL")
							{
								statusText.text = "You don't have friends playing this game. Invite some!";
								statusText.text = LanguageSystem.GetTrad("leader_top_5_msg_dont_social");
							}
							else
							{
								statusText.text = "Error retrieving leaderboard data.";
								statusText.text = LanguageSystem.GetTrad("leader_top_5_msg_error");
							}
							
							Debug.Log("[GameSparksManager] " + statusText.text);
						}
						
						isLoading = false;
						
					});
	}

	private void ClearLeaderboard()
	{
		
	    // Destroy takes effect at the end of the frame, so destroying children while iterating the
	    // container does not break the loop.
	    foreach (RectTransform entry in entryContainer)
		{
			if(entry != null)
			{
				Destroy(entry.gameObject);
			}
		}
	}
}
