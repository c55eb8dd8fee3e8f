/*
 * Lists up to 50 received async challenges as ChallengeInviteEntry rows that the player can accept
 * or decline. Enabling the panel registers it as the static instance and, once GameSparks is
 * authenticated, reloads. A reload destroys the old rows and empties waitingIds before requesting.
 * Each invite row removes itself from gameInvites when answered.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
public class MPReceivedPanel : MonoBehaviour {

	public static MPReceivedPanel instance;
	public Transform containerInvites;
	public RectTransform invitePrefab;
	public List<RectTransform> gameInvites = new List<RectTransform>();
	/// <summary>
	/// Challenger ids of the listed invites, added in the same order as gameInvites.
	/// </summary>
	public List<string> waitingIds;

	private void OnEnable()
	{
		instance = this;
		if (GameSparks.Core.GS.Authenticated) {
			GetChallengeInvites();
		} 
	}

	public void GetChallengeInvites()
	{
		for(int i = 0; i<gameInvites.Count;i++)
		{
			Destroy(gameInvites[i].gameObject);
		}
		gameInvites.Clear();
		waitingIds.Clear();
		
		new GameSparks.Api.Requests.ListChallengeRequest ()
			.SetShortCode ("AMT_ASYNC_CHALLENGE")
				.SetState ("RECEIVED")
					.SetEntryCount (50)
						.Send (delegate(ListChallengeResponse response) {
							foreach(ListChallengeResponse._Challenge _challenge in response.ChallengeInstances) {
								Debug.Log("[ChallengeReceived] Challenge received.");
								// A challenge without player1Score is skipped; later challenges
								// are still listed.
								if(!_challenge.ScriptData.ContainsKey("player1Score"))
								{
									continue;
								}
								/* assign required values */
								RectTransform newGameObject = Instantiate(invitePrefab);
								
								newGameObject.transform.SetParent(containerInvites);
								newGameObject.anchoredPosition3D = new Vector3(0,0,0);

								newGameObject.localScale = new Vector3(1,1,1);

								// Fields are set right after Instantiate, before the row's Start
								// runs, so Start sees them when it fills its labels and loads the
								// picture.
								newGameObject.GetComponent<ChallengeInviteEntry>().challengeId = _challenge.ChallengeId;
								Debug.Log("Challenge Id OK");
								newGameObject.GetComponent<ChallengeInviteEntry>().inviteName = _challenge.Challenger.Name;
								Debug.Log("Challenger Name OK");
								newGameObject.GetComponent<ChallengeInviteEntry>().inviteExpiry = _challenge.EndDate.ToString();
								Debug.Log("Challenge End Date OK");
								newGameObject.GetComponent<ChallengeInviteEntry>().facebookId = _challenge.Challenger.ExternalIds.GetString("FB"); 
								Debug.Log("Challenger External Id OK");
								// The challenger's score travels with the invite so accepting can
								// pass it on to the match.
								newGameObject.GetComponent<ChallengeInviteEntry>().score = _challenge.ScriptData.GetInt("player1Score").Value;
								Debug.Log("Challenger Score OK");
								gameInvites.Add (newGameObject);
								waitingIds.Add(_challenge.Challenger.Id);
							}
						});
	}
}
