using UnityEngine;
using UnityEngine.UI;

public class TrohpyManager : MonoBehaviour
{
	public Image trohpy_1, trohpy_2, trohpy_3;

	/// <summary>
	/// Recalculates on every enable, but only once GameController reports it is initialized.
	/// </summary>
	private void OnEnable() 
	{
		if (GameController.initialized)
			CalcularTrofeos ();
	}

	/// <summary>
	/// Only unlocked trophies are turned white; locked images keep the colour set in the Inspector.
	/// </summary>
	private void CalcularTrofeos()
	{
		if (Player.instance.Trophy_1 == "unlocked") 
		{
			Color tempColor = trohpy_1.color;
			tempColor.a = 1f;
			tempColor = Color.white;
			trohpy_1.color = tempColor;
		}

		if (Player.instance.Trophy_2 == "unlocked") 
		{
			Color tempColor = trohpy_2.color;
			tempColor.a = 1f;
			tempColor = Color.white;
			trohpy_2.color = tempColor;
		}

		if (Player.instance.Trophy_3 == "unlocked") 
		{
			Color tempColor = trohpy_3.color;
			tempColor.a = 1f;
			tempColor = Color.white;
			trohpy_3.color = tempColor;
		}
	}
}
