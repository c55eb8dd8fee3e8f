/*
 * Enabling registers this as the static instance and, once GameSparks is authenticated, calls
 * GetChallengesRunning; runningGames is the list of RectTransform rows for this panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using SimpleJSON;
public partial class MultiplayerChallengesRunning : MonoBehaviour {

	public static MultiplayerChallengesRunning instance;
	public Transform containerRunning;
	public RectTransform runningPrefab;

	
	public List<RectTransform> runningGames = new List<RectTransform>();
	
	private void OnEnable()
	{
		instance = this;
		if (GameSparks.Core.GS.Authenticated) {
			GetChallengesRunning();
		} 
	}
}
