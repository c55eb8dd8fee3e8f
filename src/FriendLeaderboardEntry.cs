/*
 * One friends-leaderboard row: FriendsLeaderboard sets its fields after instantiating it, and
 * Start fills the name, "#rank" and level labels, then downloads the friend's Facebook picture.
 * ChallengeFriend starts a new async challenge against this one friend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FriendLeaderboardEntry : MonoBehaviour
{
	public string userName;
	public string id;
	public string facebookId;
	public string rankPos;
	public int exp;
	public Text uiName;
	public Image uiProfilePicture;
	public Text uiPos;
	public Text uiLevel;
	public GameObject buttonChallenge;
	public GameObject buttonWaiting;
	
	public void Start()
	{
		UpdateFriend();
	}

	public void UpdateFriend()
	{
		uiName.text = userName;
		uiPos.text = "#" + rankPos;
		// The level shown is computed from exp by Player.CalcularNivel.
		uiLevel.text = "LEVEL " + Player.CalcularNivel(exp);
		
		StartCoroutine(getFBPicture());
	}
	
	public IEnumerator getFBPicture()
	{
		WWW www = new WWW("http://graph.facebook.com/" + facebookId + "/picture?width=210&height=210");
		yield return www;
		
		Texture2D tempPic = new Texture2D(25,25);
		
		www.LoadImageIntoTexture(tempPic);
		
		Sprite image = Sprite.Create(tempPic,new Rect(0f,0f,tempPic.width,tempPic.height),new Vector2(0.5f,0.5f));
		uiProfilePicture.sprite = image;
	}
	public void ChallengeFriend()
	{
		List<string> ids = new List<string>();
		ids.Add(id);
		MultiplayerAsyncChallenge.StartNewMultiplayerAsyncChallenge("challenge_01",ids);
	}
}
