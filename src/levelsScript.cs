/*
 * The level menu's script, as far as the game scene uses it: the chosen level and the list of levels,
 * Endless first.
 */
using UnityEngine;

public class levelsScript : MonoBehaviour {

	public class Level {
		public string name;
		public int stageCount;
		public Level(string name, int stageCount) { this.name = name; this.stageCount = stageCount; }
	}

	public static int LEVEL = 0;
	public static Level[] levels = {
		new Level("Endless", 5), new Level("Alphabet", 5), new Level("Names", 5), new Level("Animals", 5),
		new Level("Countries", 5), new Level("Cities", 5), new Level("Movies", 5)
	};
}
