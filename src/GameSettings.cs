/*
 * Static, process-wide settings: the aim input mode, which defaults to Buttons, and the Tappx ad
 * flag.
 */
using UnityEngine;

public class GameSettings {

	public enum AimOptions {Buttons, Gyroscope};

	public static AimOptions aimOption;

    public static bool useTappx = false;

	public static void SetAimOption(GameSettings.AimOptions option){
		aimOption = option;
	}

	public static AimOptions GetAimOption(){
		return aimOption;
	}
}
