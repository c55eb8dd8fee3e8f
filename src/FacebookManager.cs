/*
 * Wraps the Facebook Unity SDK. It initializes the SDK, logs in with read permissions and passes
 * the access token to GameSparksManager.LoginWithFacebook. It also sends app invites and feed
 * shares, and switches the GameController login, logout and invite buttons to match each step.
 * Init hides the login button until FBInitCallback confirms that the SDK is ready. A completed
 * invite grants five pro arrows through Rewards, but only while
 * Rewards.isRewardInviteForProArrowsAvailable is set. While the SDK's own UI covers the game,
 * OnHideUnity freezes game time.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour {

	/// <summary>
	/// Set by the first FacebookManager to wake; later instances do not replace it.
	/// </summary>
	public static FacebookManager instance;

	public static int id;
	public static string nombre;


	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			GameController.instance.buttonLogout.SetActive(false);
		}
	}

	public static void Init(){
		// Once the SDK is initialized, Init does nothing, so calling it again neither
		// reinitializes nor hides the login button.
		if (!FB.IsInitialized) {
			FB.Init (FBInitCallback, OnHideUnity);
			GameController.instance.buttonLoginFacebook.SetActive(false);
		}
	}

	public static void FBInitCallback(){
		if (FB.IsInitialized) {
			Debug.Log("[Facebook] Initialized.");

			GameController.instance.buttonLoginFacebook.SetActive(true);

			FB.ActivateApp();
		} else {
			Init();
			GameController.instance.buttonLoginFacebook.SetActive(false);
			Debug.Log("[Facebook] Failed to Initialize the Facebook SDK.");
		}
	}

	public static void Login(){
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, FBLoginCallback);
	}

	public static void FBLoginCallback(ILoginResult result){
		// Checks FB.IsLoggedIn rather than the result object. When not logged in, only a log line
		// is written and the buttons stay as they were.
		if (FB.IsLoggedIn) {
			Facebook.Unity.AccessToken accessToken = result.AccessToken;

			Debug.Log ("[Facebook] Logged in. Auth token " + accessToken.UserId);
			
			// Passing false first asks GameSparks to link Facebook to the current player.
			// GameSparksManager retries with true if the account is already linked.
			GameSparksManager.LoginWithFacebook (accessToken, false);

			GameController.instance.buttonInviteFBFriends.SetActive(true);
			GameController.instance.buttonLoginFacebook.SetActive(false);
			GameController.instance.buttonLogout.SetActive(true);
		} else {
			Debug.Log("[Facebook] User cancelled login.");
		}
	}

	public static void InviteFriends(){
		FB.Mobile.AppInvite(
			new System.Uri("https://fb.me/YOUR_APP_LINK_ID"),													// Link for preview screen
			new System.Uri("http://images.example/images/inviteArcheryFBImage.jpg"), 						// Image for preview screen
			AppInviteCallback
			);
	}

	private static void AppInviteCallback (IAppInviteResult result)
	{
		Debug.Log ("[FACEBOOK INVITE CALLBACK]");

		// A cancelled invite returns before the result is logged, and no reward is checked.
		if (result.Cancelled) {
			Debug.Log ("[FACEBOOK INVITE CANCELLED]");
			return;
		} else {
			// CHECK REWARD
			// ENTREGAR RECOMPENSA LUEGO DE TERMINAR EL INVITE
			if (Rewards.isRewardInviteForProArrowsAvailable) {
				Debug.Log ("[FACEBOOK INVITE REWARD AVAILABLE]");
				Rewards.GiveRewardProArrows (5);
		    }else {
				Debug.Log ("[FACEBOOK INVITE REWARD NOT AVAILABLE]");
			}
		}

		Debug.Log(result);
	}

	/// <summary>
	/// Setting timeScale to 0 stops time-scaled updates while the SDK hides the game; setting it to
	/// 1 restores normal speed.
	/// </summary>
	private static void OnHideUnity(bool isGameShown){
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	public static void ShareTournament(string score, string rank){
		FacebookDelegate<IShareResult> callback = FeedCallback;

		// The description joins translated pieces. For score "120" and rank "3", it reads the
		// i_obtained text, a space, 120, the and_im_on_rank text with no space before it, a space,
		// 3, a comma and the can_you_beat_me text.
		FB.FeedShare(
			string.Empty,
			new System.Uri("https://fb.me/YOUR_APP_LINK_ID"),	// Link for preview screen
			"Archery World Tournament",				// Title
			"I played a Tournament and it was amazing!",
			LanguageSystem.GetTrad("i_obtained") + " " + score + LanguageSystem.GetTrad("and_im_on_rank") + " " + rank + ", " + LanguageSystem.GetTrad("can_you_beat_me"),
			new System.Uri ("http://images.example/images/inviteArcheryFBImage.jpg"), 			// Image for preview screen	
			string.Empty,
			callback);
	}

	private static void FeedCallback (IShareResult result)
	{
		Debug.Log(result);
	}
}
