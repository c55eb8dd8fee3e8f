/*
 * Hides its CanvasGroup and stops it catching clicks as soon as the object wakes.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour
{
	CanvasGroup canvasGroup;

	void Awake ()
	{
		canvasGroup = GetComponent<CanvasGroup> ();
		canvasGroup.blocksRaycasts = false;
		canvasGroup.alpha = 0;
	}
}
