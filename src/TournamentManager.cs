/*
 * Runs a timed tournament round. Start shows the intro camera and UI. GetReadyTournament switches
 * to the player camera and controls, and two seconds later the round starts: the player heads to
 * the first destination and the clock runs. Points arrive through AgregarPuntos. FinishTournament
 * stops the clock, shows the results and posts the score and whole seconds to the backend. After a
 * successful post it fetches the player's rank, and ranks 1 to 5 earn coins, the top three also a
 * trophy.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class TournamentManager : MonoBehaviour {

    public TournamentLeaderboard leaderBoard;

    private int score = 0;
    private float startTime;
    private bool isPlaying = false;
    float timePlaying = 0f;
    public Transform jugador;
    private PlayerMovement playerMovement;


    public Camera cameraIntro;
    public Camera cameraPlayer;

    public Animator getReadyTextAnimator;

    public GameObject debugNextDestino;

    public Text puntoFX;
    public Animator puntoFXAnimator;
    public Text uiScoreText;
    public Text uiTotalTime;

    public GameObject UIIntro;
    public GameObject UIGamePlay;

    public Image joyRight;
    public Image joyLeft;

    public Sprite questionIcon;


    public GameObject panelResults;
    public Text resultFinalScore;
    public Text resultFinalTime;
    public Text worldPositionStatus;


    ModalPanel modalPanel;

    void Awake() {
        // Finds the player by hierarchy path and takes PlayerMovement from the root of that
        // object.
        jugador = GameObject.Find("Jugador/Jugador").transform;
        playerMovement = jugador.root.GetComponent<PlayerMovement>();
        modalPanel = ModalPanel.instance;
    }


    void Start() {
        uiScoreText.text = score.ToString();
        cameraIntro.enabled = true;
        cameraPlayer.enabled = false;
        UIIntro.SetActive(true);
        UIGamePlay.SetActive(false);

        joyRight.enabled = false;
        joyLeft.enabled = false;
    }

    /// <summary>
    /// The clock is recomputed from startTime rather than accumulated. Time.time is scaled, so time
    /// paused at timeScale 0 does not count. Clearing isPlaying freezes the last value for the
    /// results.
    /// </summary>
    private void FixedUpdate() {
        if (isPlaying == true) {
            timePlaying = (Time.time - startTime);
            uiTotalTime.text = timePlaying.ToString("0.00");
        }

    }

    void Update() {
        // This runs outside the isPlaying check, so Escape opens the exit prompt during the intro
        // and results screens too. Every rendered frame, as the key press lasts one frame.
        PauseControl();
    }

    void PauseControl() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            modalPanel.Choice(
                "Want to exit to main menu? You will lose your score.",
                questionIcon,
                () => { LoadMainMenu(); },
                () => { OnResume(); }
            );


            // Freezing game time also halts the round clock and any pending Invoke. Only the
            // resume or main-menu choice sets timeScale back to 1.
            Time.timeScale = 0f;
        }
    }


    void OnResume() {
        Time.timeScale = 1f;
    }


    public void GetReadyTournament() {
        // StartTournament runs 2 s of game time later; the get-ready text animates in now and out
        // then.
        Invoke("StartTournament", 2f);

        cameraIntro.enabled = false;
        cameraPlayer.enabled = true;
        UIIntro.SetActive(false);
        UIGamePlay.SetActive(true);
        joyRight.enabled = true;
        joyLeft.enabled = true;
        getReadyTextAnimator.SetTrigger("in");
    }

    public void StartTournament() {
        debugNextDestino.SetActive(false);
        isPlaying = true;
        startTime = Time.time;
        playerMovement.IrHaciaDestinoEspecifico(0);
        getReadyTextAnimator.SetTrigger("out");
    }

    /// <summary>
    /// isPlaying is cleared first so FixedUpdate stops overwriting timePlaying, which is then shown
    /// and posted.
    /// </summary>
    public void FinishTournament() {
        isPlaying = false;

        panelResults.SetActive(true);
        resultFinalScore.text = score.ToString();
        resultFinalTime.text = timePlaying.ToString("0.00");

        AudioManager.instance.PlayWin1();

        UploadTournamentScoreToGameSparks(score, timePlaying);
    }




    public void LoadMainMenu() {
        Time.timeScale = 1f;
        SceneManager.LoadScene("main_menu");
    }

    /// <summary>
    /// Adds to the running total and flashes the amount just added.
    /// </summary>
    public void AgregarPuntos(int cantidad) {
        score += cantidad;
        uiScoreText.text = score.ToString();

        puntoFX.text = cantidad.ToString();
        puntoFXAnimator.SetTrigger("punto_fx");
    }

    void UploadTournamentScoreToGameSparks(int finalScore, float finalTime) {
        Debug.Log("[GameSparksManager] Posting tournament score to GameSparks...");
        worldPositionStatus.text = "Posting your score to global leaderboard...";

        // TIME is truncated to whole seconds, so 73.86 s posts 73. The rank check later compares
        // against the same truncation.
        new LogEventRequest()
            .SetEventKey("SUBMIT_SCORE_TOURNAMENT")
            .SetEventAttribute("SCORE", finalScore)
            .SetEventAttribute("TIME", (int)finalTime)
            .Send((response) => {
                // The rank and the leaderboard display are refreshed only after a successful post;
                // on an error the status text shows the failure.
                if (!response.HasErrors) {
                    Debug.Log("[GameSparksManager] Score posted successfully.");
                    GetMyTournamentRank();
                    leaderBoard.GetLeaderboard();
                } else {
                    worldPositionStatus.text = "Error posting your score.";
                    Debug.Log("[GameSparksManager] Error posting score.");
                }
            });
    }

    void GetMyTournamentRank() {
        Debug.Log("[GameSparksManager] Get my tournament rank from GameSparks...");
        worldPositionStatus.text = "Calculating your global ranking...";

        // Asks only for this player's entry on TOURNAMENT_LEADERBOARD; rank, SCORE and TIME are
        // read from that entry.
        List<string> leaderboardList = new List<string>();
        leaderboardList.Add("TOURNAMENT_LEADERBOARD");


        new GetLeaderboardEntriesRequest()
            .SetLeaderboards(leaderboardList)
            .SetPlayer(Player.instance.Id)
            .Send((response) => {
                if (!response.HasErrors) {
                    int rank = (int)response.BaseData.GetGSData("TOURNAMENT_LEADERBOARD").GetNumber("rank");
                    int score = (int)response.BaseData.GetGSData("TOURNAMENT_LEADERBOARD").GetNumber("SCORE");
                    int time = (int)response.BaseData.GetGSData("TOURNAMENT_LEADERBOARD").GetNumber("TIME");


                    worldPositionStatus.text = "World Position Rank: #" + rank;

                    // Only a round that the board now holds as the player's entry earns a reward; a
                    // round that did not beat the player's best earns nothing for the rank held.
                    if (score != this.score || time != (int)timePlaying)
                        return;

                    // For a qualifying round, each rank from 1 to 5 adds coins, saves profiles and
                    // progression data, and shows a message. Rank 2, for example, unlocks Trophy_2
                    // and adds 10000 coins. Ranks above 5 get only the status text.
                    if (rank == 1) {
                        Player.instance.Trophy_1 = "unlocked";
                        Player.instance.CoinsAdd(15000);
                        Profiles.SaveProfiles();
                        GameSparksManager.SaveProgressionData();
                        MessagesManager.instance.Message("REWARD: 15000 coins");
                    }
                    if (rank == 2) {
                        Player.instance.Trophy_2 = "unlocked";
                        Player.instance.CoinsAdd(10000);
                        Profiles.SaveProfiles();
                        GameSparksManager.SaveProgressionData();
                        MessagesManager.instance.Message("REWARD: 10000 coins");
                    }
                    if (rank == 3) {
                        Player.instance.Trophy_3 = "unlocked";
                        Player.instance.CoinsAdd(8000);
                        Profiles.SaveProfiles();
                        GameSparksManager.SaveProgressionData();
                        MessagesManager.instance.Message("REWARD: 8000 coins");
                    }
                    if (rank == 4) {
                        Player.instance.CoinsAdd(5000);
                        Profiles.SaveProfiles();
                        GameSparksManager.SaveProgressionData();
                        MessagesManager.instance.Message("REWARD: 5000 coins");
                    }
                    if (rank == 5) {
                        Player.instance.CoinsAdd(3000);
                        Profiles.SaveProfiles();
                        GameSparksManager.SaveProgressionData();
                        MessagesManager.instance.Message("REWARD: 3000 coins");
                    }




                } else {
                    worldPositionStatus.text = "Error retrieving leaderboard data.";
                    Debug.Log("[GameSparksManager] Error retrieving leaderboard data.");
                }
            });
    }

}
