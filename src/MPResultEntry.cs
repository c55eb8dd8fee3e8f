/*
 * Result row for one finished challenge: MPFinishedPanel sets the names and scores, and Start
 * copies them into the four labels.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;

public class MPResultEntry : MonoBehaviour
{
	
	public string nameP1;
	public string nameP2;
	public string scoreP1;
	public string scoreP2;
	public Text uiNameP1;
	public Text uiNameP2;
	public Text uiScoreP1;
	public Text uiScoreP2;

	private void Start()
	{
		uiNameP1.text = nameP1;
		uiNameP2.text = nameP2;
		uiScoreP1.text = scoreP1;
		uiScoreP2.text = scoreP2;
	}

}
