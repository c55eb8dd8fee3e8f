/*
 * Once GameController is initialized, enabling this turns each trophy image white if the player's
 * matching trophy field is "unlocked". Images are never reset here, so the others keep their
 * starting color.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrohpyManager : MonoBehaviour
{
	public Image trohpy_1, trohpy_2, trohpy_3;

	private void OnEnable() 
	{
		if (GameController.initialized)
			CalcularTrofeos ();
	}

	private void CalcularTrofeos()
	{
		if (Player.instance.Trophy_1 == "unlocked") 
		{
			trohpy_1.color = Color.white;
		}

		if (Player.instance.Trophy_2 == "unlocked") 
		{
			trohpy_2.color = Color.white;
		}

		if (Player.instance.Trophy_3 == "unlocked") 
		{
			trohpy_3.color = Color.white;
		}
	}
}
