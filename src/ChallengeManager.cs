/*
 * Runs a timed scoring challenge. Two seconds after the scene starts, it activates the challenge
 * machine and starts a one-second clock. Until that clock reaches zero, hits add points and can
 * add time. At the end it either records a multiplayer result through MultiplayerAsyncChallenge
 * or, in single player, saves the best score, grants gold and experience and sends an analytics
 * event. Escape freezes time behind a confirmation dialog, and resuming or leaving through
 * LoadMainMenu restores it. WaitFor is a small coroutine helper that waits a given number of
 * frames.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class WaitFor{
	/// <summary>
	/// Yields null once per frame, so a caller that yields this enumerator resumes after frameCount
	/// frames; a count of zero or less finishes at once.
	/// </summary>
	public static IEnumerator Frames(int frameCount)
	{
		while( frameCount > 0 ){
			frameCount--;
			yield return null;
		}
	}
}

public class Challenge : MonoBehaviour {

	/// <summary>
	/// Level data for the active scene, looked up by scene name; it supplies the starting time.
	/// </summary>
	Level level;
	/// <summary>
	/// Seconds left on the clock, lowered by Clock and raised by AumentarTiempo.
	/// </summary>
	int tiempo_restante;
	[HideInInspector]
	public Text uiTiempo;
	[HideInInspector]
	public Text uiScore;
	[HideInInspector]
	public Text uiPuntosFX;
	[HideInInspector]
	public Text uiFriendScore; 
	[HideInInspector]
	private Animator animPuntosFX;
	[HideInInspector]
	public Animator animHightScore;
	[HideInInspector]
	public GameObject panelResultados;
	public GameObject panelResultadosMP;
	private ModalPanel modalPanel;
	public  Sprite questionIcon;
	/// <summary>
	/// Rewards shown on the results panel; in a multiplayer game they stay zero unless player two
	/// beats the score.
	/// </summary>
	int oroGanado;
	int experienciaGanada;
	[HideInInspector]
	public Transform jugador;
	/// <summary>
	/// Points collected during this run; it starts at zero and each hit adds to it.
	/// </summary>
	int puntaje_total;

	/// <summary>
	/// Player level before any reward is added, passed to the results panels so they can compare it
	/// with the level after the reward.
	/// </summary>
	int nivelOnStart;
	public GameObject maquinaChallenge;
 
	/// <summary>
	/// Looks up the UI by object name and path; if any of these objects is missing or inactive,
	/// GameObject.Find returns null and the GetComponent call that follows throws.
	/// </summary>
	void Awake () {
		
		modalPanel = ModalPanel.instance;
		uiPuntosFX = GameObject.Find ("PointFX").GetComponent<Text>();
		uiTiempo = GameObject.Find ("TimeValue").GetComponent<Text>();
		uiScore = GameObject.Find ("ScoreValue").GetComponent<Text>();
		uiFriendScore = GameObject.Find ("FriendScoreValue").GetComponent<Text>();
		animPuntosFX = uiPuntosFX.gameObject.GetComponent<Animator>();
		animHightScore = GameObject.Find ("AdviceHighScore").GetComponent<Animator>();
		panelResultados = GameObject.Find ("ChallengeManager/Canvas/PanelResultados");
		panelResultadosMP = GameObject.Find ("ChallengeManager/Canvas/PanelResultadosMP");
		jugador =  GameObject.Find("Jugador/Jugador").transform;
	}

	void Start () {
		
		nivelOnStart = Player.instance.Level; // obtenemos el nivel actual para luego comparar el nivel que tenia
		// The friend's score box is hidden unless this player is answering a friend's challenge,
		// and then it shows the score to beat.
		uiFriendScore.transform.parent.gameObject.SetActive(false);

		level = LevelList.Select( SceneManager.GetActiveScene().name);
		tiempo_restante = level.StartTime;

		if(MultiplayerAsyncChallenge.isMultiplayerChallenge && MultiplayerAsyncChallenge.playerNumber == MultiplayerAsyncChallenge.PlayerNumber.Two){
			uiFriendScore.transform.parent.gameObject.SetActive(true);
			uiFriendScore.text = MultiplayerAsyncChallenge.scoreToBeat.ToString();
		}

		UpdateUI ();
		// The clock and the machine only start two seconds after the scene starts.
		Invoke("StartChallenge", 2);

	}


	void Update () {
		PauseControl();
	}


	void StartChallenge(){
		print("[Challenge] Start");
		maquinaChallenge.SendMessage("Activar" );
		// With no initial delay the first tick runs at once, so a StartTime of 60 shows 59 right
		// away.
		InvokeRepeating("Clock",0,1);
	}

	void EndChallenge(){
		
		print("[Challenge] End");
		// The clock is stopped first because the time stays at zero or below, and each further
		// tick would call EndChallenge again.
		CancelInvoke("Clock");
		maquinaChallenge.SendMessage("Desactivar" );

		// Player one has just set the score: it is sent as a new challenge to the chosen friends,
		// and the dialog leads back to the menu.
		if(MultiplayerAsyncChallenge.isMultiplayerChallenge && MultiplayerAsyncChallenge.playerNumber == MultiplayerAsyncChallenge.PlayerNumber.One){
			MultiplayerAsyncChallenge.CreateMultiplayerAsyncChallenge(MultiplayerAsyncChallenge.friendsIds, puntaje_total);
			modalPanel.Choice("You friend has been challenged. He/she need to score more than " + puntaje_total + " points to beat you!", "info", LoadMainMenu);
		}else if(MultiplayerAsyncChallenge.isMultiplayerChallenge && MultiplayerAsyncChallenge.playerNumber == MultiplayerAsyncChallenge.PlayerNumber.Two){

			string result = string.Empty;
			// Only a strictly higher score wins and earns the reward offered by the challenge; an
			// equal score is a tie.
			if(puntaje_total > MultiplayerAsyncChallenge.scoreToBeat){
				result = "you win";
				oroGanado = MultiplayerAsyncChallenge.oroPorGanar; 
				experienciaGanada = MultiplayerAsyncChallenge.expPorGanar;
			}else if(puntaje_total < MultiplayerAsyncChallenge.scoreToBeat){
				result = "you lose";
			}else{
				result = "tie";
			}
			MultiplayerAsyncChallenge.SendScoresToChallenge(MultiplayerAsyncChallenge.challengeId, puntaje_total); // envio los puntos al challenge que me corresponde
			panelResultadosMP.GetComponent<PanelResultados>().MostrarResultadoMP( oroGanado, experienciaGanada, Player.instance.Exp, nivelOnStart, result, MultiplayerAsyncChallenge.friendName, MultiplayerAsyncChallenge.friendProfilePic );
			panelResultadosMP.SetActive(true);
		}else{
			// Single player: the best score and play date are saved first, then rewards are
			// computed, granted and saved.
			GuardarDatosDelNivel();
			MostrarResultados();
			GameSparksManager.SaveProgressionData();


			string eventName = "challengeResult";
			Dictionary<string, object> eventValues = new Dictionary<string, object> {
				{ "challenge", level.Nombre },
				{ "score", puntaje_total }
			};

			Analytics.CustomEvent(eventName, eventValues);
		}
	
	}

	/// <summary>
	/// Called for each scored hit; updates the totals and plays the floating points animation with
	/// this hit's value.
	/// </summary>
	public void RecibirPuntaje(int puntos){
		puntaje_total += puntos;
		UpdateUI();
		uiPuntosFX.text = puntos.ToString();
		animPuntosFX.SetTrigger("punto_fx");
	}

	/// <summary>
	/// Adds bonus seconds; the next Clock tick counts down from the raised value.
	/// </summary>
	public void AumentarTiempo(int cantidad){
		tiempo_restante += cantidad;
		UpdateUI();
	}

	void UpdateUI(){		
		uiTiempo.text = tiempo_restante.ToString();
		uiScore.text = puntaje_total.ToString();
	}

	void PauseControl(){

		// A time scale of zero halts Invoke timers and physics until OnResume or LoadMainMenu sets
		// it back to one.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			modalPanel.Choice ("Want to exit to main menu? You will lose your score.",  questionIcon, LoadMainMenu, OnResume);
			Time.timeScale = 0;
		}
	}

	void OnResume(){
		Time.timeScale = 1;
	}

	void GuardarDatosDelNivel(){
		Level nivel = LevelList.Select(SceneManager.GetActiveScene().name);

		// Only a strictly higher score replaces the best score and plays the high-score effects;
		// the play date is stored either way.
		if( puntaje_total > nivel.BestScore ) {
			Debug.Log ("[GAME] Has mejorado tu puntaje");
			animHightScore.SetTrigger("high_score");
			AudioManager.instance.PlayWin1 ();
			nivel.BestScore = puntaje_total;
		}

		nivel.LastTimePlayed = System.DateTime.Now;
		LevelList.SaveData();
	}

	void MostrarResultados(){

		Level nivel = LevelList.Select(SceneManager.GetActiveScene().name);

		//Calcular experiencia ganada
		experienciaGanada = Mathf.RoundToInt(puntaje_total  * nivel.MultiplicadorPuntos / 8f); 
		// Rewards scale with the level multiplier: with a multiplier of 1, a score of 80 gives 10
		// experience and 20 gold.
		oroGanado = Mathf.RoundToInt(puntaje_total  * nivel.MultiplicadorPuntos / 4f);

		// The panel receives the player's experience before the reward is added below, together
		// with the starting level.
		panelResultados.GetComponent<PanelResultados>().MostrarResultado( oroGanado, experienciaGanada, Player.instance.Exp, nivelOnStart );
		panelResultados.SetActive(true);
		Player.instance.CoinsAdd(oroGanado); // Agrego el oro obtenido en la partida al oro del player
		Player.instance.Exp += experienciaGanada; // Agrego la experiencia ganada al player
		Profiles.SaveProfiles(); // Guardo el los datos del player
	}

	void Clock(){
		
		// Runs once per second; at zero or below it ends the challenge.
		tiempo_restante --;
		UpdateUI();
		if(tiempo_restante <= 0){
			EndChallenge();
		}
	}
		
	/// <summary>
	/// Restores normal time and clears the multiplayer flag so the next scene starts as single
	/// player, then loads scene index 0.
	/// </summary>
	public void LoadMainMenu(){
		Time.timeScale = 1;
		MultiplayerAsyncChallenge.isMultiplayerChallenge = false;
		SceneManager.LoadScene(0);
	}
}
