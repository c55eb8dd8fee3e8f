/*
 * Grants and gates the pro-arrow reward for Facebook invites. A grant adds the arrows, stores the
 * current Unix time on the player and clears the availability flag. CheckRewardProArrowsAvailable
 * sets the flag again only once more than 3600 seconds have passed since that stored time.
 */
using UnityEngine;
using GameSparks.Core;

public class Rewards {

	public static bool isRewardInviteForProArrowsAvailable = false;
	public static bool isRewardViewAdForProArrowsAvailable = false;

	public static void GiveRewardProArrows(int cantidad){
		Inventory.AddProArrows (cantidad);
		MessagesManager.instance.Message (cantidad + " " + LanguageSystem.GetTrad("pro_arrows_added"));

		System.DateTime baseDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		System.TimeSpan diff = System.DateTime.UtcNow - baseDate;
		int unixTimestamp = (int)diff.TotalSeconds;
		// This timestamp starts the 3600-second wait that CheckRewardProArrowsAvailable measures
		// against.
		Player.instance.LastRewardTimeInviteForProArrows = unixTimestamp;
		Profiles.SaveProfiles ();

		// IMPIDO UN NUEVO CLAIM DE LA RECOMPENSA HASTA DENTRO DE UN TIEMPO
		isRewardInviteForProArrowsAvailable = false;
		GameController.instance.panelRewardInviteFacebookZeroWind.SetActive(false);

		Debug.Log ("[FACEBOOK INVITE REWARD GIVED]");
	}

	public static void CheckRewardProArrowsAvailable(){
		Debug.Log ("[FACEBOOK INVITE CHECK REWARD]");

		System.DateTime baseDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

		System.TimeSpan diff = System.DateTime.UtcNow - baseDate;

		int unixTimestamp = (int)diff.TotalSeconds;

		// Si no he actualizado el dato en local, hago una actualización de datos
		if(Player.instance.LastRewardTimeInviteForProArrows == 0){
			// A zero value means no time was stored yet. It is set to now, so that check reports
			// the reward as unavailable, and the first reward waits more than an hour.
			Player.instance.LastRewardTimeInviteForProArrows = unixTimestamp;
			Profiles.SaveProfiles();
		}

		// For example, a stored 1000 with now at 4601 gives 3601, so the reward is available; a
		// difference of exactly 3600 is not enough.
		if(unixTimestamp - Player.instance.LastRewardTimeInviteForProArrows > 3600){
			Debug.Log ("[FACEBOOK INVITE CHECK REWARD AVAILABLE]");
			isRewardInviteForProArrowsAvailable = true;
		}else{
			Debug.Log ("[FACEBOOK INVITE CHECK REWARD NOT AVAILABLE]");
			// The unavailable case hides the reward panel, while the available case only sets the
			// flag and does not show the panel.
			GameController.instance.panelRewardInviteFacebookZeroWind.SetActive(false);
		}
	}
}
