/*
 * The stage menu's script, as far as the game scene uses it: the chosen stage (from 1) and how times
 * and typing speeds are shown.
 */
using UnityEngine;

public class stagesScript : MonoBehaviour {

	public static int STAGE = 1;

	// Minutes and seconds: 65 gives "1:05".
	public static string formatTime(int seconds) {
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	// Letters a minute, 0 when no time has passed.
	public static int getSpeed(int seconds, int letters) {
		return seconds == 0 ? 0 : letters * 60 / seconds;
	}
}
