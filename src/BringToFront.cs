/*
 * Keeps this UI object drawn above its siblings by making it the last sibling.
 */
using UnityEngine;
 using UnityEngine.EventSystems;
 using UnityEngine.UI;
 
 public class BringToFront : MonoBehaviour
 {
	public bool forceFront;

	void OnEnable()
	{
		transform.SetAsLastSibling();
	}

	void Update()
	{
		if (forceFront)
			transform.SetAsLastSibling();
	}
 }
