/*
 * Tints the joystick button from poco through medio to mucho as the negated Tension_V axis rises
 * from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ColorearTensionEnDisparador : MonoBehaviour
{
	public Image joystickButton;
	public Color poco, medio, mucho;

	Color currColor;

	void Update ()
	{
		// For example, an axis value of -0.75 gives a tension of 0.75, which lands halfway between
		// medio and mucho.
		if (-CrossPlatformInputManager.GetAxis("Tension_V") < 0.5f) 
			currColor = Color.Lerp (poco, medio, -CrossPlatformInputManager.GetAxis("Tension_V") * 2);
		else 
			currColor = Color.Lerp (medio, mucho, (-CrossPlatformInputManager.GetAxis("Tension_V") * 2) - 1);

		joystickButton.color = currColor;
	}
}
