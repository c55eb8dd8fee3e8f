/*
 * Keeps one persistent scene object that loads the save data and catalogs, links online-service
 * events to the main-menu UI, and handles menu buttons. Awake keeps a single instance and sets
 * canvas render modes. Start runs Init, applies per-scene setup, then subscribes to GameSparks
 * availability, authentication and challenge messages. When GameSparks is available it logs in,
 * through Facebook if already logged in there and by device id otherwise. Authentication then
 * adjusts the login buttons, checks cloud data and refreshes leaderboards, while challenge results
 * change coins or experience and refresh the multiplayer panels through ActualizarMP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.IO;
using System.Xml.Serialization;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour 
{
	/// <summary>
	/// Singleton set in Awake; static methods such as GetFBPicture and other classes reach the live
	/// object through it.
	/// </summary>
	public static GameController instance = null;

	/// <summary>
	/// Set to true at the end of Init and not reset in this class.
	/// </summary>
	public static bool initialized = false;

	public object GameSparksApi { get; private set; }
	public Camera canvasCamera;
	public GameObject canvas;
	public Canvas canvasModal;
	public Canvas canvasAbilities;
	public Canvas canvasMessageSystem;

	public static string sectionToLoad;
	public static string sceneToPlay;

	/// <summary>
	/// Set to true when the cloud load/overwrite choice is shown, and back to false on each
	/// successful authentication.
	/// </summary>
	public bool askLoadFromCloud;

	public GameObject buttonLoginFacebook;
	public GameObject buttonLoginDevice;
	public GameObject buttonInviteFBFriends;
	public GameObject buttonLogout;

	public Transform contenedorPracticas;
	public Transform contenedorChallenges;

	//archivos a usar
	public string levels_filename;
	public string player_filename;
	public string item_storage_filename;

	public Text uiPlayerName;
	public Text uiPlayerLevel;
	public Text uiPlayerCoins;
	public Image uiProfilePic;
	public Sprite profilePicDefault;
	public Text uiVersion;
	public RectTransform uiContenedorBar;
	public RectTransform uiBar;
	public GameObject uiAvisoPuntosParaGastar;

	private ModalPanel modalPanel;
	public Sprite questionIcon; //sprite del concuerdo
	public GameObject  loadingPanel;
	public GameObject selectBowAndPlayPanel;
	public GameObject playButton;
	public GameObject panelRewardInviteFacebookZeroWind;
	public GameObject panelRewardViewAdForArrows;

	public AudioClip sonidoCoinAdd;

    private void Awake ()
    {
        // The first instance survives scene loads; a later copy destroys itself and returns before
        // touching any canvas.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        ConfigurarRenderModeCanvas();
    }

    private void Start ()
    {
        // Init loads the data first, so the per-scene setup and its UpdateUI call read a loaded
        // Player.
        Init();
        OnLevelWasLoaded();

        //GAMESPARKS
        GS.GameSparksAvailable += OnGameSparksAvailable;
        GS.GameSparksAuthenticated += OnGameSparksAuthenticated;

        ChallengeIssuedMessage.Listener += OnGameSparksChallengeIssued;
        ChallengeLostMessage.Listener += OnGameSparksChallengeLost;
        ChallengeWonMessage.Listener += OnGameSparksChallengeWon;
        ChallengeDrawnMessage.Listener += OnGameSparksChallengeDrawn;

        uiVersion.text = "Version " + Application.version;
    }

    private void OnGameSparksChallengeIssued(ChallengeIssuedMessage message)
    {
        string msg = message.Who + " " + LanguageSystem.GetTrad("challenge_issued_msg");
        MessagesManager.instance.Message(msg);
        // The panels are refreshed five seconds later rather than at once.
        Invoke("ActualizarMP", 5f);
    }
        
    private void OnGameSparksChallengeLost(ChallengeLostMessage message)
    {
        string msg = LanguageSystem.GetTrad("challenge_lost_msg") + " " + message.WinnerName + ".";
        MessagesManager.instance.Message(msg);
        ActualizarMP();
    }
        
    private void OnGameSparksChallengeWon(ChallengeWonMessage message)
    {
        string msg = LanguageSystem.GetTrad("challenge_win_msg");
        // Coins and experience are granted and the profiles saved before UpdateUI, so the shown
        // totals match what was stored.
        Player.instance.CoinsAdd(MultiplayerAsyncChallenge.oroPorGanar);
        Player.instance.Exp += MultiplayerAsyncChallenge.expPorGanar;
        Profiles.SaveProfiles();
        UpdateUI();
        MessagesManager.instance.Message(msg);
        ActualizarMP();
    }
        
    private void OnGameSparksChallengeDrawn(ChallengeDrawnMessage message)
    {
        string msg = LanguageSystem.GetTrad("challenge_draw_msg");
        MessagesManager.instance.Message(msg);
        ActualizarMP();
    }


    /// <summary>
    /// Refreshes received invites and finished challenges; the challenge leaderboard is refreshed
    /// only when an entry under that key exists, because indexing a missing key would throw.
    /// </summary>
    public void ActualizarMP()
    {
        MPReceivedPanel.instance.GetChallengeInvites();
        MPFinishedPanel.instance.GetChallengesFinished();
        if (FriendsLeaderboard.instance.ContainsKey("leaderboard_challenge_friend"))
            FriendsLeaderboard.instance["leaderboard_challenge_friend"].GetLeaderboard();
    }
        

    private void Init ()
    {
        // Fixed file names are set first; DeleteSavedFiles builds its paths from these fields.
        ConfigurarNombreDeArchivos("levels.amt", "profiles.amt", "itemstorage.amt");
        Debug.Log("[GameController] Initializing configuration...");

        Profiles.Init();
        LevelList.Init();
        BowList.Init();
        ArrowList.Init();
        Inventory.Init();
        FacebookManager.Init();

        Inventory.AddProArrows(0);//Obtengo la cantidad de flechas pro disponibles para ocupar

        // Inventory is saved right after the catalogs are initialised, including after a data
        // clear.
        Inventory.SaveData();

        if(SystemInfo.supportsGyroscope)
        {
            // The gyroscope is switched on only on devices that report support for it.
            Input.gyro.enabled = true;
        }

        initialized = true;
        Debug.Log("[GameController] Init finished successfully.");
        UpdateUI();
    }

    public void UpdateUI ()
    {
        // Outside main_menu nothing is updated.
        if(SceneManager.GetActiveScene().name != "main_menu")
            return;

        CalcularPlayerLevelBar(Player.instance.Exp, uiBar, uiContenedorBar);
        uiPlayerName.text = Player.instance.Nombre;
        uiPlayerLevel.text = Player.instance.Level.ToString();
        uiPlayerCoins.text = Player.instance.Coins.ToString();

        // The notice with its count shows only for a positive number of unspent points; zero hides
        // it.
        if(Player.instance.PuntosParaGastar > 0)
        {
            uiAvisoPuntosParaGastar.SetActive(true);
            uiAvisoPuntosParaGastar.GetComponentInChildren<Text>().text = Player.instance.PuntosParaGastar.ToString();
        }
        else
        {
            uiAvisoPuntosParaGastar.SetActive(false);
        }
    }


    /// <summary>
    /// Sizes the bar to the progress between the last threshold reached and the next one. With
    /// width 300 and exp 300, thresholds 50, 150 and 250 are reached and 400 is not, so the bar is
    /// (300-250)*300/(400-250) = 100. With exp 20 it is 20*300/50 = 120, and from 3500 up it is the
    /// full 300.
    /// </summary>
    public static void CalcularPlayerLevelBar (float exp, RectTransform bar, RectTransform contenedorBar)
    {
        // The thresholds must stay ascending: the loop keeps overwriting, so the highest threshold
        // reached decides the width.
        List<int> nivelesExp = new List<int>() { 50, 150, 250, 400, 750, 1000, 1400, 2000, 3500 };
        float expAsignada = 0; 

        // Below the first threshold the bar fills in proportion to that threshold alone, and the
        // loop changes nothing.
        if(exp < nivelesExp[0])
        {
            expAsignada = exp * contenedorBar.sizeDelta.x / nivelesExp[0];    
        }

        for(int i = 0; i < nivelesExp.Count; i++)
        {
            if(exp >= nivelesExp[i])
            {
                if(i + 1 < nivelesExp.Count)
                    expAsignada = (exp - nivelesExp[i]) * contenedorBar.sizeDelta.x / (nivelesExp[i+1] - nivelesExp[i]);
                else
                    expAsignada = contenedorBar.sizeDelta.x;
            }
        }

        bar.sizeDelta = new Vector2(expAsignada, bar.sizeDelta.y);
    }


	/// <summary>
	/// Writes through instance rather than this; Init calls it on the singleton, so both are the
	/// same object.
	/// </summary>
	private void ConfigurarNombreDeArchivos (string _levels_filename, string _player_filename, string _item_storage_filename)
    {
		instance.levels_filename = _levels_filename;
		instance.player_filename = _player_filename;
		instance.item_storage_filename = _item_storage_filename;
	}

	/// <summary>
	/// File.Delete does not throw when a file is absent, so clearing works before anything has been
	/// saved.
	/// </summary>
	private void DeleteSavedFiles ()
    {
		File.Delete(Application.persistentDataPath + "/" + instance.player_filename);
		File.Delete(Application.persistentDataPath + "/" + instance.levels_filename);
        File.Delete(Application.persistentDataPath + "/" + instance.item_storage_filename);

		Debug.Log("[GameController] Deleted " + instance.levels_filename);
		Debug.Log("[GameController] Deleted " + instance.player_filename);
        Debug.Log("[GameController] Deleted " + instance.item_storage_filename);
    }


	public void PlayTournament ()
    {
		// The level check runs before the coin check; the first failing check shows a modal and
		// stops. No coins are taken here.
		if(Player.instance.Level < 5)
        {
			string msg = LanguageSystem.GetTrad("must_be_at_least") + " 5 " + LanguageSystem.GetTrad("to_play_tournament");

			ModalPanel.instance.Choice(msg, "Attention", CloseTournamentAdvice);
            return;
		}

		if(Player.instance.Coins < 1000)
        {
			string msg = LanguageSystem.GetTrad("dont_have_enough_coins");
			ModalPanel.instance.Choice(msg, "Attention", CloseTournamentAdvice);
			return;
		}

		// Static, so the target scene can be read without the instance.
		sceneToPlay = "Torneo";
		selectBowAndPlayPanel.SetActive(true);
	}


    /// <summary>
    /// Empty callback given to the modal; closing the notice triggers nothing more.
    /// </summary>
    private void CloseTournamentAdvice ()
    {
    }


	public void OnButtonAdRemoveTime ()
    {
		Debug.Log("[OnButtonRemoveTime] Clicked.");
		// Unlike OnButtonViewAdForArrows, this call passes the challenges container to the
		// rewarded ad.
		AdManager.ShowRewardedAd(contenedorChallenges.gameObject);
	}

	public void OnButtonRateApp ()
    {
		Application.OpenURL("market://details?id=com.WelveRen.ArcheryWorldTournament");
	}

	public void AskOverwriteOrLoadCloud ()
    {
		// The first button loads the cloud data and the second overwrites it with local progress.
		ModalPanel.instance.ChoiceCustomButtons("Tienes datos guardados en nuestro servidor con mayor experiencia. Desea cargarlos o reemplazarlos por los actuales?", "Attention", questionIcon, LoadFromCloud, SaveToCloud, "Load Cloud", "Overwrite Cloud");
		askLoadFromCloud = true;
	}

	private void LoadFromCloud ()
    {
        GameSparksManager.LoadCloudData();
	}
	     
    private void SaveToCloud ()
    {
        GameSparksManager.SaveProgressionData();
	}

	public void OnButtonClearData ()
    {
        // Files are deleted and the in-memory catalogs cleared before Init runs again, so the
        // re-run starts with neither.
        DeleteSavedFiles();

        Profiles.Clear();
        LevelList.Clear();
        BowList.Clear();
        ArrowList.Clear();
        Inventory.Clear();

        Init();
    }

    public void OnButtonClearGameSparksData ()
    {
        GameSparksManager.ClearData();
    }

    public void OnButtonLoginFacebook ()
    {
        // Login is attempted only when the SDK is initialised and no session exists.
        if(FB.IsInitialized && !FB.IsLoggedIn)
            FacebookManager.Login();
    }

    /// <summary>
    /// Si el boton de login esta visible es xq no estas logeado. Solo te logeas cuando clickeas el boton
    /// </summary>
    public void OnButtonLoginWithDeviceId ()
    {
        if(GS.Available)
            GameSparksManager.LoginWithDeviceId();
    }

    public void OnButtonLogout ()
    {
        // Each service is logged out only if it is currently logged in.
        if(FB.IsLoggedIn)
            FB.LogOut();

        if(GS.Authenticated)
            GameSparksManager.Logout();
    }

    public void OnButtonFBInviteFriends ()
    {
        FacebookManager.InviteFriends();
    }

    public void OnButtonViewAdForArrows ()
    {
        AdManager.ShowRewardedAd();
    }

	/// <summary>
	/// GameSparks
	/// </summary>
	private void OnGameSparksAvailable(bool isAvailable)
    {
        // A false availability is ignored.
        if(isAvailable)
        {
			if(FB.IsLoggedIn)
            {
				//es false porq el otro parametro es para overwrite cloud data
				GameSparksManager.LoginWithFacebook(AccessToken.CurrentAccessToken, false); 
			}
            else
            {
                GameSparksManager.LoginWithDeviceId();
            }
        }
    }
    private void OnGameSparksAuthenticated(string playerId)
    {
        // JUGADOR NUEVO O DERIVACIONES
        if (playerId == string.Empty || playerId == null)
        {
            GameSparksManager.authenticated = false;
            return;
        }
   
        buttonLoginDevice.SetActive(false); //corresponde a FB y a dispositivo. Si un jugador inicio con dispositivo no puede volver a logearse con dispositivo porq ya esta
        //Si logeas con dispositivo no puedes logearte con facebook en el futuro

        //si logeaste con FB habilitar el logout
        if(FB.IsLoggedIn)
        {
            buttonLogout.SetActive(true);
            buttonLoginFacebook.SetActive(false);
            StartCoroutine(GetFBPicture());
        }
        else
        {
            buttonInviteFBFriends.SetActive(false);
            uiProfilePic.sprite = profilePicDefault;
        }
        // Reset before the cloud-data check.
        instance.askLoadFromCloud = false;
        //CHECK SI TIENE GUARDADO EN CLOUD
        GameSparksManager.CheckIfExistCloudData();

        //CHECKEAR TAPPX
        GameSparksManager.CheckUseTappx();

        // Leaderboards are refreshed only in main_menu, and each one only if registered under its
        // key.
        if (SceneManager.GetActiveScene().name == "main_menu")
        {
            if (FriendsLeaderboard.instance.ContainsKey("leaderboard_top_5_friends"))
            {
                FriendsLeaderboard.instance["leaderboard_top_5_friends"].GetLeaderboard();
            }
            if (FriendsLeaderboard.instance.ContainsKey("leaderboard_challenge_friend"))
            {
                FriendsLeaderboard.instance["leaderboard_challenge_friend"].GetLeaderboard();
            }
        }
        // Marked as authenticated only after all the steps above.
        GameSparksManager.authenticated = true;
    }

    /// <summary>
    /// Waits for the download, loads the image into a placeholder texture, which
    /// LoadImageIntoTexture resizes to the downloaded image, then builds a full-size sprite with a
    /// centred pivot.
    /// </summary>
    public static IEnumerator GetFBPicture ()
    {
        WWW www = new WWW("http://graph.facebook.com/" + AccessToken.CurrentAccessToken.UserId + "/picture?width=210&height=210");
        yield return www;
        Texture2D tempPic = new Texture2D(25, 25);
        www.LoadImageIntoTexture(tempPic);
        Sprite image = Sprite.Create(tempPic, new Rect(0, 0, tempPic.width, tempPic.height), new Vector2(0.5f, 0.5f));
        instance.uiProfilePic.sprite = image;
    }

    /// <summary>
    /// Called from Start; chooses music and canvas state for the main menu or for any other scene.
    /// </summary>
    private void OnLevelWasLoaded ()
    {
        ConfigurarRenderModeCanvas();

        if(SceneManager.GetActiveScene().name == "main_menu")
        {
            OnLevelMainMenuLoad();
            AudioManager.instance.PlayMusic1();
            Rewards.CheckRewardProArrowsAvailable();
            canvasModal.renderMode = RenderMode.ScreenSpaceCamera;
        }
        else
        {
            AudioManager.instance.PlayMusic3();
            // Gameplay scenes hide the menu canvas.
            canvas.SetActive(false);
        }
        
    }

    private void OnLevelMainMenuLoad ()
    {
        canvas.SetActive(true);
        // GameObject.Find only returns active objects, so each panel is deactivated only when an
        // active object with that name exists.
        if(GameObject.Find("LoadingPanel"))
            loadingPanel.SetActive(false);
        
        if(GameObject.Find("SelectGear"))
            selectBowAndPlayPanel.SetActive(false);
        UpdateUI();
    }

    /// <summary>
    /// The main menu puts the modal and message canvases in camera space and enables the canvas
    /// camera's AudioListener; other scenes use overlay and disable it.
    /// </summary>
    private void ConfigurarRenderModeCanvas ()
    {
        if (SceneManager.GetActiveScene().name == "main_menu")
        {
            canvasModal.renderMode = RenderMode.ScreenSpaceCamera;
            canvasMessageSystem.renderMode = RenderMode.ScreenSpaceCamera;
            canvasCamera.GetComponent<AudioListener>().enabled = true;
        }
        else
        {
            canvasModal.renderMode = RenderMode.ScreenSpaceOverlay;
            canvasMessageSystem.renderMode = RenderMode.ScreenSpaceOverlay;
            canvasCamera.GetComponent<AudioListener>().enabled = false;
        }
    }
}
