using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameSparks.Api.Responses;
public class ChallengeRunningEntry : MonoBehaviour
{	
	public string challengeId;
	public string turnStatus;

	public string challengerId;
	public List<string> playerNames = new List<string>();
	public List<string> playerIds = new List<string>();
	
	public string[] gameBoard ;
	// player1Score, the challenger's score, set by the list as MPReceivedPanel sets ChallengeInviteEntry.score
	public int score;

	public bool canDestroy;
	public Text challengeLabel;
	public Text statusLabel;

	private void Start()
	{
		// Assumes at least two names are set before Start; fewer throws here.
		challengeLabel.text = playerNames[0] + " VS " + playerNames[1];
		// turnStatus holds the id of the player whose turn it is; when it matches no entry in
		// playerIds the label keeps its prefab text.
		if(turnStatus == Player.instance.Id)
		{
			statusLabel.text = "Your Turn!";
		}
		else
		{
			for(int i=0; i<playerIds.Count; i++)
			{
				print(turnStatus + " / " + playerIds[i]);
				if(playerIds[i] == turnStatus)
				{
					print("Player id:" + playerNames[i]);
					statusLabel.text = playerNames[i] + "'s Turn!";
				}
			}
		}
	}
	public void PlayGame()
	{
		// Only the player whose turn it is plays, as the challenged player (player two).
		if(turnStatus == Player.instance.Id)
		{
			MultiplayerAsyncChallenge.AcceptAndPlayMultiplayerAsyncChallenge("challenge_01", challengeId, score, playerNames[0], null);
		}
	}
}
