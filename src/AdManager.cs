/*
 * Plays a Unity Ads rewarded video. When the player watches it to the end, it grants five pro
 * arrows, saves the inventory, shows a translated message and refreshes the shop's arrow display
 * if a shop is open. Both ShowRewardedAd overloads send the ad result to HandleAdShowResult; the
 * overload that takes a container also keeps it in a static field.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	static GameObject challengesContainer;

	public static void ShowRewardedAd () {
		// When the "rewardedVideo" placement is not ready, nothing is shown and no reward can
		// follow; the call only logs.
		if(Advertisement.IsReady("rewardedVideo")) {
			Debug.Log("[AdManager] Ad ready to show.");

			var options = new ShowOptions {resultCallback = HandleAdShowResult};
			Advertisement.Show ("rewardedVideo", options);
		} else {
			Debug.Log ("[AdManager] Ad not ready.");
		}
	}

	public static void ShowRewardedAd (GameObject cContainer) {
		if(Advertisement.IsReady("rewardedVideo")) {
			Debug.Log("[AdManager] Ad ready to show.");

			challengesContainer = cContainer;
			var options = new ShowOptions {resultCallback = HandleAdShowResult};
			Advertisement.Show ("rewardedVideo", options);

		} else {
			Debug.Log ("[AdManager] Ad not ready.");
		}
	}

	/// <summary>
	/// The reward is granted only for Finished. Skipped and Failed just log, so a player who skips
	/// the ad gets nothing.
	/// </summary>
	private static void HandleAdShowResult (ShowResult result)
	{
		switch (result){
		case ShowResult.Finished:
			Debug.Log("[AdManager] The ad was successfully shown.");

			Inventory.AddProArrows(5);
			Inventory.SaveData();
			MessagesManager.instance.Message(LanguageSystem.GetTrad("pro_arrows_added"));

			// ShopManager.instance can be null when no shop exists, so the arrow refresh is
			// guarded.
			if(ShopManager.instance != null){
				ShopManager.instance.ActualizarFlechasInventario();
			}

			break;
		case ShowResult.Skipped: 
			Debug.Log ("[AdManager] The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("[AdManager] The ad failed to be shown.");
			break;
		}
	}

	// desbloquea los challenges de tiempo enviando "Unlock" a cada hijo del contenedor
	public static void UnlockTimeChallenges(GameObject cContainer){
		// Only direct children of the container receive "Unlock", not deeper descendants. With
		// Unity's default SendMessage options, a child that has no Unlock method makes Unity log
		// an error.
		foreach (Transform child in cContainer.transform) {
			child.SendMessage ("Unlock");
		}
	}
}
