/*
 * Rebuilds the list of running challenges: it destroys the rows shown before, then asks the
 * backend for up to 50 RUNNING challenges of short code AMT_ASYNC_CHALLENGE and, for each one,
 * instantiates runningPrefab under containerRunning and fills its ChallengeRunningEntry. New rows
 * go into runningGames so the next call can remove them; they appear only when the reply arrives,
 * after this method has returned.
 */
using UnityEngine;
using GameSparks.Api.Responses;

public partial class MultiplayerChallengesRunning {

	public void GetChallengesRunning()
	{
		// Las filas viejas se borran antes del pedido, como en MPReceivedPanel.
		for(int i = 0; i<runningGames.Count;i++)
		{
			Destroy(runningGames[i].gameObject);
		}
		runningGames.Clear();

		new GameSparks.Api.Requests.ListChallengeRequest ()
			.SetShortCode ("AMT_ASYNC_CHALLENGE")
				.SetState ("RUNNING")
					.SetEntryCount (50)
						.Send (delegate(ListChallengeResponse response) {
							foreach(ListChallengeResponse._Challenge _challenge in response.ChallengeInstances) {
								RectTransform newGameObject = Instantiate(runningPrefab);

								newGameObject.transform.SetParent(containerRunning);
								// SetParent keeps the world position by default, so position and
								// scale are reset to lay the row out in the container.
								newGameObject.anchoredPosition3D = new Vector3(0,0,0);
								newGameObject.localScale = new Vector3(1,1,1);

								ChallengeRunningEntry entry = newGameObject.GetComponent<ChallengeRunningEntry>();
								entry.challengeId = _challenge.ChallengeId;
								entry.challengerId = _challenge.Challenger.Id;
								// jugador 1 = el que desafia, jugador 2 = el desafiado
								entry.playerNames.Add(_challenge.Challenger.Name);
								entry.playerIds.Add(_challenge.Challenger.Id);
								foreach(var desafiado in _challenge.Challenged)
								{
									entry.playerNames.Add(desafiado.Name);
									entry.playerIds.Add(desafiado.Id);
								}
								entry.turnStatus = _challenge.NextPlayer; // id del jugador al que le toca
								entry.score = _challenge.ScriptData.GetInt("player1Score").Value;
								runningGames.Add (newGameObject);
							}
						});
	}
}
