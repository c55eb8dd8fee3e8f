/*
 * Shows one received challenge invite, filled in by MPReceivedPanel, and lets the player accept or
 * decline it through GameSparks requests. On start it sets the labels and downloads the
 * challenger's Facebook picture into uiProfilePicture. Accepting removes the row from
 * MPReceivedPanel.gameInvites and starts the async match with the challenger's score, name and
 * picture. Declining removes the row and refreshes one friends board. In both cases the row is
 * destroyed only after a response without errors; on errors it is only logged and stays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GameSparks.Api.Responses;

public class ChallengeInviteEntry : MonoBehaviour
{

	public string inviteName;
	public string inviteExpiry;
	public string challengeId;
	public string facebookId;
	
	public bool canDestroy;
	/// <summary>
	/// Challenger's player1Score, passed on to the match when the challenge is accepted.
	/// </summary>
	public int score;
	public Text uiInviteName;
	public Text uiInviteEnds;
	public Image uiProfilePicture;

	private void Start()
	{
		uiInviteName.text = inviteName + " has challenged you!"; 
		uiInviteEnds.text = inviteExpiry;

		StartCoroutine(getFBPicture());
	}
	public void AcceptChallenge()
	{
		new GameSparks.Api.Requests.AcceptChallengeRequest()
			.SetChallengeInstanceId(challengeId)
				.SetMessage("You're goin down!")
					.Send((response) => {
						if (response.HasErrors) {
							Debug.Log(response.Errors);
						} else {
							MPReceivedPanel.instance.gameInvites.Remove(this.gameObject.GetComponent<RectTransform>());
							MultiplayerAsyncChallenge.AcceptAndPlayMultiplayerAsyncChallenge("challenge_01",challengeId,score,inviteName,uiProfilePicture.sprite);
							Destroy(this.gameObject);
						}
					});
	}
	public void DeclineChallenge()
	{
		new GameSparks.Api.Requests.DeclineChallengeRequest ()
			.SetChallengeInstanceId(challengeId)
				.Send((response) => {
						if (response.HasErrors) {
							Debug.Log(response.Errors);
						} else {
							FriendsLeaderboard.instance["leaderboard_challenge_friend"].GetLeaderboard();
							MPReceivedPanel.instance.gameInvites.Remove(this.gameObject.GetComponent<RectTransform>());
							Destroy(this.gameObject);
						}
					});
	}

	public IEnumerator getFBPicture()
	{
		WWW www = new WWW("http://graph.facebook.com/" + facebookId + "/picture?width=210&height=210");
		yield return www;

		Texture2D tempPic = new Texture2D(25,25);

		// LoadImageIntoTexture resizes the 25x25 placeholder to the downloaded image's size, so
		// the sprite rect below covers the final width and height.
		www.LoadImageIntoTexture(tempPic);
		www.Dispose();
		
		Sprite image = Sprite.Create(tempPic,new Rect(0f,0f,tempPic.width,tempPic.height),new Vector2(0.5f,0.5f));
		uiProfilePicture.sprite = image;
	}
}
