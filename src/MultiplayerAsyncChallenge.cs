/*
 * Holds static state for an asynchronous two-player GameSparks challenge and sends each side's
 * score. Starting a new challenge marks the local player as One, stores the chosen friend ids and
 * opens bow selection. Creating the challenge makes a private challenge that lasts one day, then
 * posts the score. Accepting a challenge marks the player as Two and stores the challenge id,
 * score to beat and friend details. playerNumber, set by whichever entry method ran last, chooses
 * the event that SendScoresToChallenge uses.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class MultiplayerAsyncChallenge {
	
	public static bool isMultiplayerChallenge = false;

	public static string 					 challengeId;

	public static List<string> 					 friendsIds;
	
	public static string friendName;
	public static int scoreToBeat;
	public static int expPorGanar = 100;
	public static int oroPorGanar = 100;
	public static Sprite friendProfilePic;

	public enum PlayerNumber {One, Two};
	public static PlayerNumber playerNumber;

	static System.Action<LogEventResponse> onLogEventSendScore;
	static System.Action<LogChallengeEventResponse> onLogChallengeEventSendScore;

	public static void StartNewMultiplayerAsyncChallenge(string levelName, List<string> friendId){
		isMultiplayerChallenge = true;
		// The caller's list is stored by reference, not copied.
		friendsIds = friendId;
		playerNumber = PlayerNumber.One;

		// The level name goes into GameController.sceneToPlay. Only this path also activates the
		// play button.
		GameController.sceneToPlay = levelName;

		GameController.instance.selectBowAndPlayPanel.SetActive (true);
		GameController.instance.playButton.SetActive(true);
	}

	public static void CreateMultiplayerAsyncChallenge(List<string> friendsIds, int score) {

		// The challenge is private, limited to the given users, and ends one day after the local
		// DateTime.Now.
		CreateChallengeRequest request = new CreateChallengeRequest()
			.SetChallengeShortCode("AMT_ASYNC_CHALLENGE")
			.SetAccessType("PRIVATE")
			.SetEndTime(System.DateTime.Now.AddDays(1))
				.SetUsersToChallenge(friendsIds);

		request.Send((response) => {
			if (!response.HasErrors)
			{
				// The score is sent only after creation succeeds, using the new instance id.
				// SendScoresToChallenge reads playerNumber, so it must still be One at this point
				// for the creator's event to be used.
				SendScoresToChallenge(response.ChallengeInstanceId, score);

				Debug.Log("[GameSparksManager] Desafio creado. Se desafio al usuario con id " + friendsIds[0]);

			} else {
				Debug.Log("[GameSparksManager] No se pudo crear el desafio.");
			}
		});
	}

	public static void SendScoresToChallenge(string challengeInstanceId, int score) {
		//player 2
		if (playerNumber == PlayerNumber.Two) {
			// Player Two sends SetScoreAndCalculateOutcome as a challenge event tied to the
			// instance. Player One sends SetScoreOnChallenge as a plain event, with the instance
			// id as an attribute.
			new LogChallengeEventRequest()
				.SetEventKey("SetScoreAndCalculateOutcome")
				.SetEventAttribute("challengeInstanceId", challengeInstanceId)
				.SetEventAttribute("score", score)
				.Send((response) => {
				if (!response.HasErrors) {
					Debug.Log ("[GameSparksManager] Se envio el score del desafio.");
				} else {
					Debug.Log ("[GameSparksManager] No se pudo enviar el score del desafio.");
				}
			});

			//player 1;
		} else {
			new LogEventRequest()
				.SetEventKey ("SetScoreOnChallenge")
				.SetEventAttribute ("challengeInstanceId", challengeInstanceId)
				.SetEventAttribute ("score", score)
				.Send ((response) => {
					if (!response.HasErrors) {
						Debug.Log ("[GameSparksManager] Se envio el score del desafio.");
					} else {
						Debug.Log ("[GameSparksManager] No se pudo enviar el score del desafio.");
					}
				});
		}
	}

	/// <summary>
	/// Accepting leaves friendsIds unchanged and does not activate the play button.
	/// </summary>
	public static void AcceptAndPlayMultiplayerAsyncChallenge(string levelName, string challenge_id, int score_to_beat, string friend_name, Sprite friendPic){
		isMultiplayerChallenge = true;
		challengeId = challenge_id;
		scoreToBeat = score_to_beat;
		playerNumber = PlayerNumber.Two;
		friendName = friend_name;
		friendProfilePic = friendPic;

		GameController.sceneToPlay = levelName;

		GameController.instance.selectBowAndPlayPanel.SetActive (true);
	}
}
