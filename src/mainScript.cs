/*
 * The main menu's script, as far as the game scene uses it: the room on each side of the 1080 by 1920
 * layout when the screen is wider than 9:16, where GUISizer scales by the height.
 */
using UnityEngine;

public class mainScript : MonoBehaviour {

	// In GUI units of the layout.
	public static float SPACE_GUI {
		get { return System.Math.Max(0, (Screen.width * GUISizer.HEIGHT / Screen.height - GUISizer.WIDTH) / 2); }
	}

	// In world units, where the layout's 1080 spans the words' 39 (-19.5 to 19.5).
	public static float SPACE_REAL {
		get { return SPACE_GUI * 39 / GUISizer.WIDTH; }
	}
}
