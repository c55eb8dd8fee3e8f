/*
 * Runs a practice round with a fixed number of arrows. Each shot is subtracted, each hit adds
 * points, and the player is moved to farther destinations as the arrows run out. Two seconds after
 * the last arrow, the best score is checked, the total is compared with the level's winning score
 * and the level data is saved. A win can unlock another level named by scene and shows the
 * matching dialog, and both outcomes send an analytics event. Escape freezes time behind a
 * confirmation dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Practice : MonoBehaviour {
	Level level;
	int tiros_distancia_corta;
	int tiros_distancia_media;
	int tiros_distancia_larga;
	int flechas_restantes;
	int total_puntos;
	// Variables para desbloquear nuevo nivel
	public string scene_to_unlock_title;
	public string scene_to_unlock;
	// Referencias a componentes del jugador
	private Transform jugador;
	private PlayerShoot playerShoot;
	private PlayerMovement playerMovement;
	//Referencia a componentes de la UI
	public Text flechasValue;
	public Text scoreValue;
	public Text puntoFX;
	public Animator puntoFXAnimator;
	public Animator adviceHighScore;


	//Icono de ganar-perder
	public  Sprite winIcon;
	public  Sprite loseIcon;
	public Sprite questionIcon;

	private ModalPanel modalPanel;

	void Awake(){
		
		// Buscamos la ruta de padres para obtener los componentes necesarios
		jugador = GameObject.Find("Jugador/Jugador").transform;
		playerShoot = jugador.GetComponentInChildren<PlayerShoot>();
		playerMovement = jugador.GetComponentInParent<PlayerMovement>();
		// Places the player at the first, closest destination before Start reads the level.
		playerMovement.IrHaciaDestinoEspecifico(0); // configuro el jugador para que vaya a la distancia corta
	}

	void Start() {
		modalPanel = ModalPanel.instance;
		level = LevelList.Select( SceneManager.GetActiveScene().name);
		tiros_distancia_corta = level.StartArrows; // obtenemos la cantidad de flechas
		// Integer percentages of the starting arrows mark when to move on: with 20 arrows the
		// player moves at 10 left and again at 4; with 15, at 7 and at 3.
		tiros_distancia_media = 50 * level.StartArrows / 100; // 50% de tiros para poder al segundo destino
		tiros_distancia_larga = 20 * level.StartArrows / 100; // 20% de tiros para poder al ultimo destino
		flechas_restantes = level.StartArrows;
		UpdateUI ();
		Debug.Log("[Reglas] Bienvenido a la practica " + level.Nombre + ". Tu objetivo es sumar " + level.ScoreToWin + " puntos o mas disparando " + level.StartArrows + " flechas.");
	}

	void Update(){
		PauseControl();
	}
	void PauseControl(){
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			modalPanel.Choice ("Want to exit to main menu? You will lose your score.",  questionIcon, LoadMainMenu, OnResume);
			Time.timeScale = 0;
		}
	}

	void OnResume(){
		Time.timeScale = 1;
	}

	public void RestarFlecha () {

		flechas_restantes -= 1;
		UpdateUI ();

		Debug.Log("[GAME] Flechas restantes: " + flechas_restantes);

		// The check is for exact equality, so each move happens once, as the count passes that
		// value.
		if(flechas_restantes == tiros_distancia_media){
			playerMovement.IrHaciaSiguienteDestino();
		}else if(flechas_restantes == tiros_distancia_larga){
			playerMovement.IrHaciaSiguienteDestino();
		}

		// Shooting is stopped at once, and the results follow two seconds later.
		if (flechas_restantes == 0){			
			playerShoot.GameOver();
			Invoke("GameOver",2);		
		}
	}
		
	/// <summary>
	/// Hits report here through Blanco; the floating text shows only this hit's points.
	/// </summary>
	public void RecibirPuntaje(int puntos){
		total_puntos += puntos;	
		UpdateUI ();
		puntoFX.text = puntos.ToString();
		puntoFXAnimator.SetTrigger("punto_fx");
	}

	void GameOver(){

		// The best score is updated before the results and is stored by the SaveData call that
		// follows.
		ComprobarBestScore();
		ComputarResultados ();
		Debug.Log("[GAME] Game Over. Saving level data."); // Guardo los datos del nivel
		LevelList.SaveData();
		GameSparksManager.SaveProgressionData();
	}

	void ComputarResultados(){

		// Reaching exactly the winning score counts as a win.
		Debug.Log("[GAME] Resultados: " + total_puntos +"/"+ level.ScoreToWin + " puntos." );

		// Comprobamos si ganaste o perdiste el juego
		if (total_puntos >= level.ScoreToWin) {
			Win ();
		} else {
			Lose ();	
		}
	}

	void ComprobarBestScore(){
		
		if( total_puntos > level.BestScore) {
			Debug.Log ("[GAME] Has mejorado tu puntaje");
			level.BestScore = total_puntos;
			adviceHighScore.SetTrigger("high_score");


		}
	}

	public void Win () {

		Debug.Log ("[GAME] Ganaste!");
		// The level to unlock is looked up by scene name; only its first unlock shows the unlock
		// window, and later wins show the plain one.
		Level  ls = LevelList.Select(scene_to_unlock);
		AudioManager.instance.PlayWin2();

		string eventName = "practiceResult";
		Dictionary<string, object> eventValues = new Dictionary<string, object> {
			{ "practice", level.Nombre },
			{ "result", "win" },
			{ "score", total_puntos }
		};
		Analytics.CustomEvent(eventName, eventValues);

		// With no scene to unlock, a win shows the plain win window.
		if (scene_to_unlock != string.Empty) {
			if ( !ls.IsUnlocked) {
				ls.IsUnlocked = true;
				Debug.Log ("[GAME] Nuevo nivel desbloqueado!");
				WindowWinUnlock ();
			} else {
				WindowWin ();
			}
		} else {
			WindowWin ();
		}
	}

	public void Lose () {		
		Debug.Log ("[GAME] Perdiste. Repetir la practica.");
		AudioManager.instance.PlayLose2();

		string eventName = "practiceResult";
		Dictionary<string, object> eventValues = new Dictionary<string, object> {
			{ "practice", level.Nombre },
			{ "result", "lose" },
			{ "score", total_puntos }
		};
		Analytics.CustomEvent(eventName, eventValues);

		WindowLose ();
	}

	void UpdateUI(){		
		flechasValue.text = flechas_restantes.ToString();
		// The score is shown against the target, for example 45 / 60.
		scoreValue.text = total_puntos.ToString() + " / " + level.ScoreToWin;

	}

	public void WindowWin () {
		modalPanel.Choice ("Congratulations!", "You Win", winIcon, LoadMainMenu);
	}

	public void WindowWinUnlock () {
		modalPanel.Choice ("You've unlocked " + scene_to_unlock_title + ". Congratulations!", "You Win",  winIcon, LoadMainMenu);
	}

	public void WindowLose () {
		modalPanel.Choice ("Keep calm, relax and try it again!", "You Lose", loseIcon, LoadMainMenu);
	}

	/// <summary>
	/// The time scale is reset because the pause dialog may have set it to zero.
	/// </summary>
	void LoadMainMenu(){
		Time.timeScale = 1;
		SceneManager.LoadScene( "main_menu");
	}	
}
