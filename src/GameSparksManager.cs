/*
 * Ties the local player profile to GameSparks. Device or Facebook authentication maps the server
 * user id onto a Profiles entry through HandleSync, and LogEventRequest events save, load, check
 * and delete cloud progression. Saving uploads stats plus level and inventory JSON, then posts
 * experience to the global leaderboard. Loading overwrites the local profile, levels, bows and pro
 * arrows, then refreshes the UI. CheckIfExistCloudData compares cloud and local experience to
 * decide between uploading fresh data and asking the player which copy to keep. Every request is
 * asynchronous, and its outcome, including any GameController UI change, is handled inside its
 * callback.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using GameSparks;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class GameSparksManager {

	/// <summary>
	/// Logout resets this to false after the session ends.
	/// </summary>
	public static bool authenticated = false;
	static System.Action<AuthenticationResponse> onAuthCallback;
	static System.Action<EndSessionResponse> onSessionEndCallback;
	static System.Action<ListGameFriendsResponse> onGetCallback;
	static System.Action<LogEventResponse> onLogEventPostScoreToLeaderboardCallback;
	static System.Action<LogEventResponse> onLogEventSaveProgressDataCallback;
	static System.Action<LogEventResponse> onLogEventLoadProgressDataCallback;
	static System.Action<LogEventResponse> onLogEventLoadPlayerDataInMenuCallback;
	static System.Action<ChangeUserDetailsResponse> onLogEventChangeUserDisplayCallback;
	static System.Action<LogEventResponse> onLogEventDeleteDataCallback;
	static System.Action<GetPropertyResponse> onGetPropertyCallback;

	public static void LoginWithDeviceId() {
		Debug.Log("[GameSparksManager] Authenticating with device id...");

		// Sends the current local player name as the display name. On success, HandleSync adopts
		// or creates the local profile for the returned user id.
		new DeviceAuthenticationRequest().SetDisplayName (Player.instance.Nombre).Send ((response) => {
			if (!response.HasErrors) {
				HandleSync(response.UserId, response.DisplayName);
				Debug.Log("[GameSparksManager] Player authenticated with device id.");
			} else {
				Debug.Log("[GameSparksManager] Error authenticating player with device id.");
			}
		});
	}

	public static void LoginWithFacebook(Facebook.Unity.AccessToken aToken, bool noLink){
		Debug.Log ("[GameSparksManager] Authenticating with Facebook...");

		FacebookConnectRequest facebookRequest = new FacebookConnectRequest ();

		// Asks GameSparks to take the display name from Facebook; HandleSync then copies that name
		// into the local profile.
		facebookRequest.SetSyncDisplayName(true);
		// With false, the Facebook account is linked to the currently authenticated GameSparks
		// player. With true, the request logs into whichever player Facebook is already linked to.
		facebookRequest.SetDoNotLinkToCurrentPlayer(noLink);
		facebookRequest.SetAccessToken (aToken.TokenString);

		facebookRequest.Send ((response) => {
			if (!response.HasErrors) {
				HandleSync(response.UserId, response.DisplayName);
				Debug.Log("[GameSparksManager] Player authenticated with Facebook. Player id: " + response.UserId + ", nombre: " + response.DisplayName);
			} else {
				// Only an ACCOUNT_ALREADY_LINKED error on the accessToken field triggers a retry,
				// and that retry passes noLink as true. Any other error only logs.
				if(response.Errors.GetString("accessToken") == "ACCOUNT_ALREADY_LINKED"){
					Debug.Log("[GameSparksManager] Account already linked. Trying again with noLink true.");
					GameSparksManager.LoginWithFacebook(aToken, true);
				}else{
					Debug.Log("[GameSparksManager] Error authenticating player with FacebookConnectRequest...");
				}
			}
		}); 
	}

	public static void Logout(){
		Debug.Log ("[GameSparksManager] Loggin out from GameSparks...");

		// The Facebook logout happens at once, before the server answers. If EndSession fails, the
		// buttons stay as they were.
		FB.LogOut ();
		
		new EndSessionRequest().Send((response) => {
			if (!response.HasErrors) {
				GameController.instance.buttonLogout.SetActive(false);
				GameController.instance.buttonLoginFacebook.SetActive(true);
				GameController.instance.buttonLoginDevice.SetActive(true);
				// DeleteAll removes every PlayerPrefs key, not only keys written by this class.
				PlayerPrefs.DeleteAll();
				GameSparksManager.authenticated = false;
				Debug.Log("[GameSparksManager] Logged out from GameSparks.");
			} else {
				Debug.Log("[GameSparksManager] Error during loggin out from GameSparks.");
			}
		});
	}

	public static void GetFriends(){
		Debug.Log ("[GameSparksManager] Getting player friends...");

		new ListGameFriendsRequest ().Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("[GameSparksManager] Player friends received.");

				foreach(ListGameFriendsResponse._Player friend in response.Friends){
				}
			} else {
				Debug.Log("[GameSparksManager] Error getting player friends.");
			}
		});
	}

	public static void SaveProgressionData(){
		// Stats come from the stored profile that matches the current player's id, while the level
		// and inventory JSON come from LevelList and Inventory.
		Player playerSaveData = Profiles.Select (Player.instance.Id);

		// Unset trophies are sent as empty strings instead of null; the loader reads them back
		// with GetString.
		if(playerSaveData.Trophy_1 == null){
			playerSaveData.Trophy_1 = string.Empty;
		}

		if(playerSaveData.Trophy_2 == null){
			playerSaveData.Trophy_2 = string.Empty;
		}

		if(playerSaveData.Trophy_3 == null){
			playerSaveData.Trophy_3 = string.Empty;
		}
			
		new LogEventRequest()
			.SetEventKey("SAVE_PLAYER_DATA")
			.SetEventAttribute("EXP", playerSaveData.Exp)
			.SetEventAttribute("COINS", playerSaveData.Coins)
			.SetEventAttribute("AGILITY", playerSaveData.Agility)
			.SetEventAttribute("STRENGTH", playerSaveData.Strength)
			.SetEventAttribute("VELOCITY", playerSaveData.Velocity)
			.SetEventAttribute("FOCUS", playerSaveData.Focus)
			.SetEventAttribute("PUNTOSPARAGASTAR", playerSaveData.PuntosParaGastar)
			.SetEventAttribute("LEVELSDATA", LevelList.ToJson())
			.SetEventAttribute("INVENTORY", Inventory.ToJson())
			.SetEventAttribute("TROPHY_1", playerSaveData.Trophy_1)
			.SetEventAttribute("TROPHY_2", playerSaveData.Trophy_2)
			.SetEventAttribute("TROPHY_3", playerSaveData.Trophy_3)
			.Send ((response) => {
					if (!response.HasErrors) {
						Debug.Log("[GameSparksManager] Saved player progression data to GameSparks...");
						
						// The leaderboard post runs only after a successful save, so experience is
						// posted only once a cloud copy exists.
						SaveScoreToGlobalLeaderboard ();
					} else {
						Debug.Log("[GameSparksManager] Error saving player data...");
					}
			});
	}

	public static void LoadCloudData(){
		new LogEventRequest().SetEventKey("LOAD_PLAYER_DATA").Send((response) => {
			if (!response.HasErrors) {
				// The keys read back here (playerExp, playerLevelsData and so on) are not the
				// attribute names used when saving (EXP, LEVELSDATA and so on).
				GSData data = response.ScriptData.GetGSData ("playerDataProgression");
				
				Debug.Log ("[GameSparksManager] Received Player Data From GameSparks... Player Id: " + data.GetString ("playerID"));

				// OBTENGO LOS DATOS DEL PLAYER Y LOS GUARDO EN LOCAL
				Player playerSaveData = Profiles.Select (Player.instance.Id);
				playerSaveData.Id = data.GetString("playerID");
				// GetNumber returns a nullable value, so a missing key makes .Value throw. That
				// ends the callback before SaveProfiles runs, leaving in-memory fields partly
				// overwritten.
				playerSaveData.Exp = (int)data.GetNumber("playerExp").Value;
				playerSaveData.Coins = (int)data.GetNumber("playerCoins").Value;
				playerSaveData.Agility = (int)data.GetNumber("playerAgility").Value;
				playerSaveData.Strength = (int)data.GetNumber("playerStrength").Value;
				playerSaveData.Velocity = (int)data.GetNumber("playerVelocity").Value;
				playerSaveData.Focus = (int)data.GetNumber("playerFocus").Value;
				playerSaveData.Trophy_1 = data.GetString("playerTrophy_1");
				playerSaveData.Trophy_2 = data.GetString("playerTrophy_2");
				playerSaveData.Trophy_3 = data.GetString("playerTrophy_3");

				Profiles.SaveProfiles();

				// OBTENGO LOS DATOS DE LOS NIVELES Y LOS GUARDO EN LOCAL
				string levelsDataString = data.GetString ("playerLevelsData");

				SimpleJSON.JSONNode levelData = SimpleJSON.JSON.Parse (levelsDataString);

				// Each entry in "_levelList" is matched to a local level by "_id" and gets its
				// unlocked flag and best score. Levels that are absent from the cloud JSON keep
				// their local values.
				for(int i=0; i < levelData ["_levelList"].Count; i++){
					Level level = LevelList.Select(levelData ["_levelList"][i]["_id"]);
					level.IsUnlocked = levelData ["_levelList"][i]["_unlocked"].AsBool;
					level.BestScore = levelData ["_levelList"][i]["_bestScore"].AsInt;
				}

				LevelList.SaveData();

				// OBTENGO INVENTORY Y LO GUARDO EN LOCAL
				string inventoryDataString = data.GetString ("playerInventory");

				SimpleJSON.JSONNode inventoryData = SimpleJSON.JSON.Parse (inventoryDataString);

				// Owned bows are cleared and rebuilt from the cloud list, so local-only bows are
				// lost. The cloud pro arrow count replaces the current one.
				Inventory.BowsOwned.Clear();

				for (int i=0; i < inventoryData ["_bowsOwned"].Count; i++){
					// Each owned bow is looked up in BowList by the "_id" stored in the cloud.
					Inventory.AddBow(BowList.Select(inventoryData ["_bowsOwned"][i]["_id"]));
				}

				// Adding the difference brings the count to the cloud value. For example, 12 local
				// arrows and 5 in the cloud pass -7.
				Inventory.AddProArrows(inventoryData ["_proArrows"].AsInt - Inventory.CountProArrows());

				Inventory.SaveData();


				// ACTUALIZO UI
				GameController.instance.UpdateUI();
			} else {
				Debug.Log("[GameSparksManager] Error loading player data...");
			}
		});
	}

	public static void CheckIfExistCloudData(){
		new LogEventRequest().SetEventKey("LOAD_PLAYER_DATA").Send((response) => {
			if (!response.HasErrors) {
				GSData data = response.ScriptData.GetGSData ("playerDataProgression");

				// A null playerDataProgression means no cloud record exists yet, so the current
				// local data is uploaded as the first copy.
				if(data == null){
					Debug.Log ("[GameSparksManager] There is no data for this player in GameSparks. Creating new one...");

					// GUARDO EN LA NUBE LOS DATOS DEL PLAYER COMO SERIAN NUEVOS DATOS
					SaveProgressionData();
				}else{
					// CALCULO CUANTA EXP HAY LOCAL Y EN LA NUBE. SI LA DE LA NUBE ES MAYOR => TIENE MAS PROGRESO
					// YA SE QUE HAY UN DATO EN LA NUBE
					int playerExpFromCloud = (int)data.GetNumber ("playerExp").Value; // EXP EN LA NUBE
					int playerExpLocal = Player.instance.Exp; // EXP LOCAL

					// SI LA EXP EN LA NUBE ES MAYOR QUE LA LOCAL, PREGUNTO QUE HACER
					if(playerExpFromCloud > playerExpLocal){
						// The prompt appears only when cloud experience is strictly greater than
						// local experience, and only if askLoadFromCloud is not already set. When
						// the two are equal or local experience is higher, nothing is uploaded or
						// loaded here.
						if(!GameController.instance.askLoadFromCloud){
							GameController.instance.AskOverwriteOrLoadCloud();
						}
					}

				}

			} else {
				Debug.Log("[GameSparksManager] Error loading player data...");
			}
		});
	}

	// Método que limpia todos los datos guardados en la nube
	public static void ClearData(){
		// Only the cloud record and PlayerPrefs are cleared here. The in-memory Player, Inventory
		// and LevelList objects are not touched by this method.
		new LogEventRequest().SetEventKey("DELETE_PLAYER_DATA").Send((response) => {
			if (!response.HasErrors) {
				Debug.Log("[GameSparksManager] Deleted player data from GameSparks...");

				PlayerPrefs.DeleteAll();
			} else {
				Debug.Log("[GameSparksManager] Error deleting player data...");
			}
		});
	}

	public static void ChangeUserDisplayName(string name){
		Debug.Log ("[GameSparksManager] Changing player diplay name...");

		// Changes only the server-side display name; Player.Nombre is not updated here.
		new ChangeUserDetailsRequest ().SetDisplayName (name).Send ((response) => {
			if (!response.HasErrors) {
				Debug.Log("[GameSparksManager] Changed player display name.");
			} else {
				Debug.Log("[GameSparksManager] Error changing player display name.");
			}
		});
	}

	/// <summary>
	/// The "Guest" default applies only when the argument is omitted; a null name passed explicitly
	/// stays null. There are three cases. First, a local profile with id "1" takes over the
	/// GameSparks id and name and is saved. Second, an existing profile with that id becomes
	/// current with its name replaced, but is not saved in this branch. Third, a new profile is
	/// created, added and saved.
	/// </summary>
	private static void HandleSync(string playerId, string playerName = "Guest")
	{
		Debug.Log("[GameSparksManager] Player " + playerName + " (" + playerId + ") authenticated.");

		// SI YA EXISTIA EL PERFIL CON ID 1 => ES UN PERFIL CREADO DE FORMA LOCAL. PARA HACERLO COMPATIBLE CON LA NUBE, LE CAMBIO LA ID POR LA DEL GAMESPARKS
		if (Profiles.ExistsPlayerWithId ("1")) {
			// ACTUALIZO LA ID DEL PLAYER Y EL NOMBRE
			Debug.Log("[GameSparksManager] Existe el perfil id 1 (default). Asociandolo al nuevo id de GameSparks.");

			Player playerData = Profiles.Select("1");
			playerData.Id = playerId;
			playerData.Nombre = playerName;
			
			// Player.instance now points at the stored profile object, so later changes to the
			// current player also change the Profiles entry.
			Player.instance = playerData;

			Debug.Log("[GameSparksManager] Asociado perfil con id 1 a nueva id de GameSparks. Nueva id: " + playerId);

			Profiles.SaveProfiles();
		}else{
			// VERIFICO SI EXISTIA EL PERFIL ASOCIADO A ESA ID
			if (Profiles.ExistsPlayerWithId (playerId)) {
				Debug.Log ("[GameSparksManager] Existe el perfil id " + playerId + " en local. Cargando como perfil actual.");

				Player playerData = Profiles.Select (playerId);
				playerData.Id = playerId;
				playerData.Nombre = playerName;
				
				Player.instance = playerData;
			} else {
				// SINO, CREO UN PERFIL NUEVO PARA ESE ID
				Player playerData = new Player();
				playerData.Id = playerId;
				playerData.Nombre = playerName;
				
				Player.instance = playerData;
				
				Profiles.AgregarNuevoPerfil (playerData);
				Profiles.SaveProfiles();
			}
		}

		// The UI is refreshed for every branch once Player.instance has been set.
		GameController.instance.UpdateUI ();

        Profiles.GetDebugInfo ();
	}

	private static void SaveScoreToGlobalLeaderboard()
	{
		Debug.Log("[GameSparksManager] Posting your score (EXP) to GameSparks Global Leaderboard...");

		// Unix time in whole seconds, with the fraction dropped by the int cast.
		DateTime baseDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		TimeSpan diff = DateTime.UtcNow - baseDate;
		int unixTimestamp = (int)diff.TotalSeconds;

		new LogEventRequest()
			.SetEventKey("SUBMIT_SCORE_GLOBAL")
			.SetEventAttribute("EXP", Player.instance.Exp)
			.SetEventAttribute("DATE", unixTimestamp)
			.Send((response) => {
					if (!response.HasErrors) {
						Debug.Log("[GameSparksManager] Score posted to global leaderboard successfully.");
					} else {
						Debug.Log("[GameSparksManager] Error posting score to global leaderboard.");
					}
			});
	}

    /// <summary>
    /// The request is asynchronous, so GameSettings.useTappx keeps its previous value until the
    /// response arrives. After that it is true only when the property's tappx_android entry is
    /// true.
    /// </summary>
    public static void CheckUseTappx(){
        new GetPropertyRequest()
        .SetPropertyShortCode("USE_TAPPX")
        .Send((response) => {

            GSData propertyData = response.Property;
            GSData scriptData = response.ScriptData;

            // A failed request or an absent property or key leaves the setting false.
            if (!response.HasErrors && propertyData != null && propertyData.GetBoolean("tappx_android") == true) {
                GameSettings.useTappx = true;
            } else {
                GameSettings.useTappx = false;
            }
        });
    }
}
