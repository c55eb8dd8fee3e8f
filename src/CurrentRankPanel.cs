/*
 * Shows the player's tournament rank whenever the panel is enabled, by asking GameSparks for the
 * player's entry in TOURNAMENT_LEADERBOARD. A translated placeholder shows while the asynchronous
 * request runs. The callback then replaces it with the rank, a not-ranked text or an error text.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentRankPanel : MonoBehaviour
{
    public Text currentRankValue;

    private void OnEnable()
    {
        // Without authentication no request is sent, and the text keeps what it last showed.
        if (GameSparksManager.authenticated)
            CalculateRanking();
    }

    private void CalculateRanking()
    {
        List<string> leaderboards = new List<string>();
        leaderboards.Add("TOURNAMENT_LEADERBOARD");
        currentRankValue.text = LanguageSystem.GetTrad("calculating");
        currentRankValue.fontSize = 80;

        // Get current rank value
        new LeaderboardsEntriesRequest().SetLeaderboards(leaderboards).Send(

            (response) => {
                if (!response.HasErrors)
                {
                    Debug.Log(response.JSONString);

                    // An empty list means the player has no entry. Otherwise the first entry's
                    // rank shows in the larger font, e.g. rank 7 as "#7".
                    if (response.BaseData.GetGSDataList("TOURNAMENT_LEADERBOARD").Count > 0) {
                        currentRankValue.text = "#" + response.BaseData.GetGSDataList("TOURNAMENT_LEADERBOARD")[0].GetNumber("rank").ToString();
                        currentRankValue.fontSize = 143;
                    } else {
                        currentRankValue.text = LanguageSystem.GetTrad("not_ranked");
                        currentRankValue.fontSize = 80;
                    }
                }
                else
                {
                    currentRankValue.text = "Can't get your score. Try again later.";
                    currentRankValue.fontSize = 80;
                    Debug.Log("[GameSparksManager] Error retrieving leaderboard data.");
                }
            }
        );
    }
}
