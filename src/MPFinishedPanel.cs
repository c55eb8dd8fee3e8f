/*
 * Lists up to 50 completed async challenges as MPResultEntry rows, coloured by whether the local
 * player won, lost or drew. Enabling the panel registers it as the static instance and, once
 * GameSparks is authenticated, reloads the list. Each reload destroys the rows kept in
 * gamesFinished before requesting new ones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
public class MPFinishedPanel : MonoBehaviour 
{
	public static MPFinishedPanel instance;
	public Transform containerFinished;
	public RectTransform finishedPrefab;

	public Color colorWin;
	public Color colorLose;
	public Color colorEmpate;
	
	public List<RectTransform> gamesFinished = new List<RectTransform>();
	
	private void OnEnable()
	{
		instance = this;
		if (GameSparks.Core.GS.Authenticated) {
			GetChallengesFinished();
		} 
	}
	
	public void GetChallengesFinished()
	{
		for(int i = 0; i<gamesFinished.Count;i++)
		{
			Destroy(gamesFinished[i].gameObject);
		}
		gamesFinished.Clear();
		
		new GameSparks.Api.Requests.ListChallengeRequest ()
			.SetShortCode ("AMT_ASYNC_CHALLENGE")
				.SetState ("COMPLETE")
					.SetEntryCount (50)
						.Send (delegate(ListChallengeResponse response) {
							foreach(ListChallengeResponse._Challenge _challenge in response.ChallengeInstances) {
								Debug.Log("[ChallengeReceived] Challenge received.");
								/* assign required values */
								RectTransform newGameObject = Instantiate(finishedPrefab);
								
								newGameObject.transform.SetParent(containerFinished);
								newGameObject.anchoredPosition3D = new Vector3(0,0,0);
								
								newGameObject.localScale = new Vector3(1,1,1);

								int p1score = _challenge.ScriptData.GetInt("player1Score").Value; 
								int p2score = _challenge.ScriptData.GetInt("player2Score").Value; 
								newGameObject.GetComponent<MPResultEntry>().nameP1 = _challenge.Challenger.Name;
								// Only the first challenged player is shown as player two.
								newGameObject.GetComponent<MPResultEntry>().nameP2 = _challenge.Challenged.First().Name;
								newGameObject.GetComponent<MPResultEntry>().scoreP1 = p1score.ToString();
								newGameObject.GetComponent<MPResultEntry>().scoreP2 = p2score.ToString();

								//player1 = challenger
								if(p1score > p2score)
								{
									// Worked case: scores 120 to 90 with the local player as
									// challenger give colorWin; the same scores seen by the
									// challenged player give colorLose.
									if(_challenge.Challenger.Id == Player.instance.Id)
									{
										newGameObject.GetComponent<Image>().color = colorWin;
									}
									else
									{
										newGameObject.GetComponent<Image>().color = colorLose;
									}
								}
								else if(p1score < p2score)
								{
									if(_challenge.Challenger.Id == Player.instance.Id)
									{
										newGameObject.GetComponent<Image>().color = colorLose;
									}
									else
									{
										newGameObject.GetComponent<Image>().color = colorWin;
									}
								}
								else if(p1score == p2score)
								{
									// Equal scores use colorEmpate whichever side the local player
									// is on.
									newGameObject.GetComponent<Image>().color = colorEmpate;
								}

								// Kept so the next GetChallengesFinished call can destroy this
								// row.
								gamesFinished.Add (newGameObject);
							}
						});
	}
}
