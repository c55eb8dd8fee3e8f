/*
 * Drives the challenge selection panel. On enable it marks each listed challenge button locked or
 * playable from the player's level, then fills the title, rules and best score for the challenge
 * in GameController.sceneToPlay. SetLevelToPlay changes that selection from a clicked button, and
 * the three Challenge methods fill the texts from the matching LevelList entry. The static
 * GameController.sceneToPlay carries the selected scene name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengesPanel : MonoBehaviour {

	public Text titulo, reglas, bestScore;
	public Transform contenedorLevels;
	public Button botonJugar;

	Level level;
	public void OnEnable () 
	{
		// Each child's name is a level id. An active scene object with that name must exist for
		// GameObject.Find to return it, and it needs Bloqueado (with a Text child),
		// BloqueadoTemporal, a Button and a TimerBloqueo.
		for (int i = 0; i < contenedorLevels.childCount; i++) 
		{
			level = LevelList.Select (contenedorLevels.GetChild (i).name); 
			GameObject uILocked = GameObject.Find(level.Id).transform.FindChild ("Bloqueado").gameObject;
			GameObject uILockedTemporal = GameObject.Find(level.Id).transform.FindChild ("BloqueadoTemporal").gameObject;
			Text uILockedText = uILocked.transform.FindChild ("Text").GetComponent<Text> ();
			Button button = GameObject.Find(level.Id).GetComponent<Button>();
			TimerBloqueo timerBloqueo = GameObject.Find(level.Id).GetComponent<TimerBloqueo>();
			uILockedText.text = level.LockedText;
			// IsUnlocked is only ever set to true here; for example, player level 5 with
			// PlayerLevelToUnlock 8 leaves the existing flag as it is.
			if (Player.instance.Level >= level.PlayerLevelToUnlock)
				level.IsUnlocked = true;
			
			if (level.IsUnlocked == false) 
			{
				uILocked.SetActive (true);
				uILockedTemporal.SetActive (false);
				// Both branches turn off the temporary lock overlay and its timer.
				timerBloqueo.enabled = false;
				button.interactable = false;
			} 
			else 
			{
				uILocked.SetActive (false);
				uILockedTemporal.SetActive (false);
				timerBloqueo.enabled = false;
				button.interactable = true;
			}
		}

		if (GameController.sceneToPlay == "challenge_01") 
		{
			botonJugar.gameObject.SetActive (true);
			ChallengeHitTheTargets ();
		} 
		else if (GameController.sceneToPlay == "challenge_02") 
		{
			botonJugar.gameObject.SetActive (true);
			ChallengeInfiniteDesert ();
		} 
		else if (GameController.sceneToPlay == "challenge_03")
		{
			botonJugar.gameObject.SetActive (true);
			ChallengeBreakingBottles ();
		}
		else 
		{
			// Any other or empty selection falls back to the first challenge.
			GameController.sceneToPlay = "challenge_01";
			botonJugar.gameObject.SetActive (true);
			ChallengeHitTheTargets ();
		}
	}

	public void ChallengeHitTheTargets ()
	{		
		level = LevelList.Select (GameController.sceneToPlay);
		titulo.text = level.Nombre;
		// The rules text is the translated description followed by the level's StartTime.
		reglas.text = LanguageSystem.GetTrad ("hit_the_targets_desc") + " " + level.StartTime;
		bestScore.text = LanguageSystem.GetTrad ("best_score") + ": " + level.BestScore.ToString ();
		botonJugar.gameObject.SetActive (true);
	}

	public void ChallengeBreakingBottles ()
	{	
		level = LevelList.Select (GameController.sceneToPlay);
		titulo.text = level.Nombre;
		reglas.text = LanguageSystem.GetTrad ("flying_bottles_desc") + " " + level.StartTime;
		bestScore.text = LanguageSystem.GetTrad ("best_score") + ": " + level.BestScore.ToString ();
		botonJugar.gameObject.SetActive (true);
	}

	public void ChallengeInfiniteDesert ()
	{
		level = LevelList.Select (GameController.sceneToPlay);
		titulo.text = level.Nombre;
		reglas.text = LanguageSystem.GetTrad ("infinite_desert_desc") + " " + level.StartTime;
		bestScore.text = LanguageSystem.GetTrad ("best_score") + ": " + level.BestScore.ToString ();
		botonJugar.gameObject.SetActive (true);
	}

	public void SetLevelToPlay (Button button)
	{
		// A null button selects the first challenge; a name other than the three known ones
		// changes nothing.
		if (button == null) 
		{
			GameController.sceneToPlay = "challenge_01";
			ChallengeHitTheTargets ();
		}
		else if (button.name == "challenge_01") 
		{
			GameController.sceneToPlay = button.name;
			ChallengeHitTheTargets ();
		} 
		else if (button.name == "challenge_02") 
		{
			GameController.sceneToPlay = button.name;
			ChallengeInfiniteDesert ();
		} 
		else if (button.name == "challenge_03") 
		{
			GameController.sceneToPlay = button.name;
			ChallengeBreakingBottles ();
		}
	}
}
