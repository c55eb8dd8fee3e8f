/*
 * Loads the scene with the given name through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevels : MonoBehaviour {

	public void LoadLevel (string level_name)
	{
		SceneManager.LoadScene (level_name);
	}
}
