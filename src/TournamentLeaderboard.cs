/*
 * Shows tournament standings in one of two ways: the entries around the local player from an
 * AroundMe request, or the top five from the TOURNAMENT_LEADERBOARD data request. Both loads fill
 * entryContainer with entryPrefab rows, dim the local player's row and remember its score and rank
 * for ShareTournamentOnFB. Only the around-me load unlocks trophies. One isLoading flag covers
 * both loads, so a call made while either request is pending returns at once.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
public class TournamentLeaderboard : MonoBehaviour
{

	public Text statusText;

	public RectTransform entryPrefab;
	public Transform entryContainer;
	
	/* manage state of leaderboard */
	private bool isLoading = false;

	/// <summary>
	/// Set only when the local player is among the returned rows; otherwise the values from an
	/// earlier load, or null, remain and are what ShareTournamentOnFB sends.
	/// </summary>
	public string thisUserScore;
	public string thisUserRank;

	/// <summary>
	/// When set, OnEnable loads automatically, choosing the top-five board if globalLeaderboard is
	/// set and the around-me board otherwise; nothing loads before GameSparksManager reports
	/// authentication.
	/// </summary>
	public bool calculateOnEnable;
	public bool globalLeaderboard;

	void Start()
	{
		statusText.text = string.Empty;
	}
	
	private void OnEnable() 
	{
		if(!GameSparksManager.authenticated)
		{
			return;
		}
		if(calculateOnEnable)
		{
			if(globalLeaderboard)
			{
				GetGlobalLeaderboard();
			}
			else
			{
				GetLeaderboard();
			}
		}
	}

	public void GetLeaderboard()
	{
		if(isLoading)
		{
			return;
		}
		isLoading = true;
				
		ClearLeaderboard();
		
		Debug.Log("[GameSparksManager] Waiting for leaderboard...");
	
		statusText.gameObject.SetActive(true);
		statusText.text = "Waiting for leaderboard...";
		
		new AroundMeLeaderboardRequest()
			.SetEntryCount(2)
				.SetLeaderboardShortCode("TOURNAMENT_LEADERBOARD")
					.Send((response) => {
						
						if (!response.HasErrors)
						{
							statusText.gameObject.SetActive(false);
							
							foreach (var entry in response.Data)
							{
								int rank = (int)entry.Rank.Value;
								string name = entry.UserName;
								// SCORE is read from each entry's JSON data and shown as text,
								// never parsed as a number.
								string score =  entry.JSONData["SCORE"].ToString();
								string id = entry.UserId;
								
								RectTransform newGameObject = Instantiate(entryPrefab);
								
								newGameObject.transform.SetParent(entryContainer);
								
								newGameObject.anchoredPosition3D = new Vector3(0,0,0);
								newGameObject.localScale = new Vector3(1,1,1);
								
								// FindChild needs the prefab to have children named rankValue,
								// nameValue and scoreValue; if one is missing, GetComponent is
								// called on null and throws.
								newGameObject.transform.FindChild("rankValue").GetComponent<Text>().text = rank.ToString();
								newGameObject.transform.FindChild("nameValue").GetComponent<Text>().text = name;
								newGameObject.transform.FindChild("scoreValue").GetComponent<Text>().text = score;
								
								// The own row is dimmed to alpha 0.2 and its score and rank are
								// kept for sharing.
								if(id == Player.instance.Id)
								{
									Image img = newGameObject.GetComponent<Image>();
									
									Color col = img.color;
									col.a = 0.2f;
									
									img.color = col;
								
									thisUserScore = score;
									thisUserRank = rank.ToString();
									
									// Ranks 1, 2 and 3 unlock Trophy_1, Trophy_2 and Trophy_3 and
									// save both locally and to the server, on every load while the
									// rank holds.
									if(rank == 1)
									{
										Player.instance.Trophy_1 = "unlocked";
										Profiles.SaveProfiles();
										GameSparksManager.SaveProgressionData();
									}
									
									if(rank == 2)
									{
										Player.instance.Trophy_2 = "unlocked";
										Profiles.SaveProfiles();
										GameSparksManager.SaveProgressionData();
									}
									
									if(rank == 3)
									{
										Player.instance.Trophy_3 = "unlocked";
										Profiles.SaveProfiles();
										GameSparksManager.SaveProgressionData();
									}
								}
							}
						}
						else
						{
							// On error the old rows are already cleared, so only the translated
							// message remains.
							statusText.gameObject.SetActive(true);
							statusText.text = LanguageSystem.GetTrad("cant_get_score");
							
							Debug.Log("[GameSparksManager] Error retrieving leaderboard data.");
						}
						
						// Reset on both success and error paths so the next load can start.
						isLoading = false;
						
					});
	}

	/* Destroy all leaderboard records */
	private void ClearLeaderboard()
	{
	    // Destroy takes effect at the end of the frame, so the loop can destroy children of the
	    // container it is iterating.
	    foreach (RectTransform entry in entryContainer)
		{
			Destroy(entry.gameObject);
		}
	}
	

	
	public void GetGlobalLeaderboard()
	{
		if(isLoading)
		{
			return;
		}
		isLoading = true;
		
		ClearGlobalLeaderboard();
		
		Debug.Log("[GameSparksManager] Waiting for leaderboard...");
		
		statusText.gameObject.SetActive(true);
		statusText.text = "Waiting for leaderboard...";
		
		// Top five from the TOURNAMENT_LEADERBOARD data request; unlike GetLeaderboard this path
		// never touches trophies.
		new LeaderboardDataRequest_TOURNAMENT_LEADERBOARD()
			.SetEntryCount(5)
					.Send((response) => {
						
						if (!response.HasErrors)
						{
							statusText.gameObject.SetActive(false);
							
							foreach (var entry in response.Data)
							{
								int rank = (int)entry.Rank.Value;
								string name = entry.UserName;
								string score =  entry.JSONData["SCORE"].ToString();
								string id = entry.UserId;
								
								RectTransform newGameObject = Instantiate(entryPrefab);
								
								newGameObject.transform.SetParent(entryContainer);
								
								newGameObject.anchoredPosition3D = new Vector3(0,0,0);
								newGameObject.localScale = new Vector3(1,1,1);
								
								newGameObject.transform.FindChild("rankValue").GetComponent<Text>().text = rank.ToString();
								newGameObject.transform.FindChild("nameValue").GetComponent<Text>().text = name;
								newGameObject.transform.FindChild("scoreValue").GetComponent<Text>().text = score;
								
								if(id == Player.instance.Id)
								{
									Image img = newGameObject.GetComponent<Image>();
									
									Color col = img.color;
									col.a = 0.2f;
									
									img.color = col;
									
									thisUserScore = score;
									thisUserRank = rank.ToString();
								}
							}
						}
						else
						{
							statusText.gameObject.SetActive(true);
							statusText.text = "Error retrieving leaderboard data.";
							
							Debug.Log("[GameSparksManager] Error retrieving leaderboard data.");
						}
						
						isLoading = false;
						
					});
	}
	
	/* Destroy all leaderboard records */
	public void ClearGlobalLeaderboard()
	{
		// Both loads share one container, so clearing the global board is the same as clearing the
		// around-me one.
		ClearLeaderboard();
	}
	
	public void ShareTournamentOnFB()
	{
		// Sends whatever score and rank the last load recorded.
		FacebookManager.ShareTournament(thisUserScore, thisUserRank);
	}
}
