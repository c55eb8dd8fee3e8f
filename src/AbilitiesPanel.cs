/*
 * Lets the player spend unspent points on four stats inside a CanvasGroup panel. Activar captures
 * the player's point total, clears pending raises and loads the current stats. SubirHabilidad and
 * BajarHabilidad then change per-stat pending counts and refresh the shown totals and which up and
 * down buttons are enabled. Save writes the shown totals back to Player.instance and hides the
 * panel. Pending counts live only in this component until Save, and Reset discards them.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilitiesPanel : MonoBehaviour {

	public Text uiInfo;

	/// <summary>
	/// The player's unspent points when the panel was opened; Save compares against this to decide
	/// whether to persist.
	/// </summary>
	int startPuntosParaGastar;
	public Text uiPuntosParaGastar;

	/// <summary>
	/// Total pending raises across all stats; the points left are PuntosParaGastar minus this.
	/// </summary>
	int puntosAsignados;

	public Button[] up;
	/// <summary>
	/// The raise and lower handlers index this as 0 Agility, 1 Strength, 2 Velocity, 3 Focus, so it
	/// needs at least four entries in that order.
	/// </summary>
	public Button[] down;

	public Text uiAgility;
	public Text uiStrength;
	public Text uiVelocity; 
	public Text uiFocus;

	public int startAgility;
	public int startStrength;
	public int startVelocity;
	public int startFocus;

	/// <summary>
	/// Pending raises per stat, added to the matching start value for display.
	/// </summary>
	int asignadoAgility;
	int asignadoStrength;
	int asignadoVelocity;
	int asignadoFocus;

	public GameObject uiAvisoPuntosParaGastar;

	CanvasGroup canvasGroup;

	// Use this for initialization
	void Awake () {
		canvasGroup = GetComponent<CanvasGroup> ();
	}

	public void Activar () 
	{
		startPuntosParaGastar = Player.instance.PuntosParaGastar;
		// Reset runs before the label refresh so the points left are counted with zero pending
		// raises.
		Reset ();
		ComprobarPuntosParaGastar ();
		CargarHabilidades ();
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
	}

	public void Desactivar ()
	{
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
		Reset ();
	}

	void Reset ()
	{
		puntosAsignados = 0;
		asignadoAgility = 0;
		asignadoStrength = 0;
		asignadoVelocity = 0;
		asignadoFocus = 0;
		foreach (Button item in down)
		{
			item.interactable = false;
		}
	}

	public void CargarHabilidades () 
	{
		// Overwrites any start values set on the component with the player's current stats.
		startAgility = Player.instance.Agility;
		startStrength = Player.instance.Strength;
		startVelocity = Player.instance.Velocity;
		startFocus = Player.instance.Focus;
		uiAgility.text = startAgility.ToString();
		uiStrength.text = startStrength.ToString ();
		uiVelocity.text = startVelocity.ToString ();
		uiFocus.text = startFocus.ToString ();
	}

	public void ShowInfo (string skill)
	{
		// A skill name matching none of the four leaves the info text unchanged.
		if (skill == "agility")
			uiInfo.text = LanguageSystem.GetTrad ("agility_info");
		
		if (skill == "strength")
			uiInfo.text = LanguageSystem.GetTrad ("strength_info");
		
		if (skill == "velocity")
			uiInfo.text = LanguageSystem.GetTrad ("velocity_info");

		if (skill == "focus")
			uiInfo.text = LanguageSystem.GetTrad ("focus_info");
	}

	public void SubirHabilidad (Button button)
	{
		// The stat is chosen by the name of the clicked button's parent object.
		if (button.transform.parent.name == "Agility") 
		{
			asignadoAgility++;
			uiAgility.text = (startAgility + asignadoAgility).ToString ();
			if (asignadoAgility > 0)
				down [0].interactable = true;
			else
				down [0].interactable = false;
		}

		if (button.transform.parent.name == "Strength") 
		{
			asignadoStrength++;
			uiStrength.text = (startStrength + asignadoStrength).ToString ();
			if (asignadoStrength > 0)
				down [1].interactable = true;
			else
				down [1].interactable = false;
		}

		if (button.transform.parent.name == "Velocity") 
		{
			asignadoVelocity++;
			uiVelocity.text = (startVelocity + asignadoVelocity).ToString ();
			if (asignadoVelocity > 0)
				down [2].interactable = true;
			else
				down [2].interactable = false;
		}

		if (button.transform.parent.name == "Focus") 
		{
			asignadoFocus++;
			uiFocus.text = (startFocus + asignadoFocus).ToString ();
			if (asignadoFocus > 0)
				down [3].interactable = true;
			else
				down [3].interactable = false;
		}

		// Example: with 3 points, two raises show 1 left and keep the up buttons enabled; a third
		// raise reaches 0 and disables every up button.
		puntosAsignados++;
		ComprobarPuntosParaGastar ();
	}

	public void BajarHabilidad (Button button)
	{
		if (button.transform.parent.name == "Agility") 
		{
			// This cannot go below zero through the UI, because the matching down button is
			// disabled whenever its count is 0.
			asignadoAgility--;
			uiAgility.text = (startAgility + asignadoAgility).ToString ();
			if (asignadoAgility > 0)
				down [0].interactable = true;
			else
				down [0].interactable = false;
		}

		if (button.transform.parent.name == "Strength") 
		{
			asignadoStrength--;
			uiStrength.text = (startStrength + asignadoStrength).ToString ();
			if (asignadoStrength > 0)
				down [1].interactable = true;
			else
				down [1].interactable = false;
		}

		if (button.transform.parent.name == "Velocity") 
		{
			asignadoVelocity--;
			uiVelocity.text = (startVelocity + asignadoVelocity).ToString ();
			if (asignadoVelocity > 0)
				down [2].interactable = true;
			else
				down [2].interactable = false;
		}
		
		if (button.transform.parent.name == "Focus") 
		{
			asignadoFocus--;
			uiFocus.text = (startFocus + asignadoFocus).ToString ();
			if (asignadoFocus > 0)
				down [3].interactable = true;
			else
				down [3].interactable = false;
		}
		
		puntosAsignados--;
		ComprobarPuntosParaGastar ();
	}

	public void ComprobarPuntosParaGastar ()
	{
		uiPuntosParaGastar.text = LanguageSystem.GetTrad("you_have") + " " + (Player.instance.PuntosParaGastar - puntosAsignados) + " " + 
			LanguageSystem.GetTrad("points_to_spend") + ".";

		// All up buttons are enabled or disabled together, while the raise and lower handlers set
		// each down button per stat.
		if (Player.instance.PuntosParaGastar - puntosAsignados <= 0) 
		{
			foreach (Button item in up) 
			{
				item.interactable = false;	
			}
		} 
		else 
		{
			foreach (Button item in up) 
			{
				item.interactable = true;	
			}		
		}
	}

	public void Save ()
	{
		// Stats are read from the displayed text, which holds the start value plus pending raises.
		Player.instance.Agility = int.Parse (uiAgility.text);
		Player.instance.Strength = int.Parse (uiStrength.text);
		Player.instance.Velocity = int.Parse (uiVelocity.text);
		Player.instance.Focus = int.Parse (uiFocus.text);

		if (Player.instance.PuntosParaGastar > 0) 
		{
			uiAvisoPuntosParaGastar.SetActive (true);
			uiAvisoPuntosParaGastar.GetComponentInChildren<Text>().text = Player.instance.PuntosParaGastar.ToString();
		}
		else
			uiAvisoPuntosParaGastar.SetActive (false);

		// Profiles and progression are persisted only when the unspent points differ from the
		// value captured in Activar; both branches hide the panel.
		if (Player.instance.PuntosParaGastar == startPuntosParaGastar) 
		{
			print ("[Habilities Panel] Ningun cambio realizado. Ignorando Save.");
			Desactivar ();
		}
		else 
		{
			Profiles.SaveProfiles ();
			GameSparksManager.SaveProgressionData ();
			Desactivar ();
		}
	}
}
