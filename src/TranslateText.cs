/*
 * Fills the Text on this object, or else the first Text among its children, with the translation
 * for string_id, uppercased when toUpper is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateText : MonoBehaviour
{
	public string string_id;
	public bool toUpper;
	void Start ()
	{
		UpdateText ();
	}

	public void UpdateText()
	{
		if (gameObject.GetComponent<Text> ())
			gameObject.GetComponent<Text> ().text = LanguageSystem.GetTrad (string_id,toUpper);

		if (gameObject.GetComponentInChildren<Text> ())
			gameObject.GetComponentInChildren<Text> ().text = LanguageSystem.GetTrad (string_id,toUpper);
		
	}
}
