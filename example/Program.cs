/*
 * The host's part: builds the game scene from the game's classes and runs its frames in real time in
 * a terminal. Usage: LEVEL STAGE [--handheld] [WIDTHxHEIGHT]
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public class Program {

	// Prefabs are templates outside the scene and outlive its loads.
	static PrefabText word = wordPrefab();
	static Explosion01b explosion = prefab("Explosion01b").AddComponent<Explosion01b>();

	static GameObject prefab(string name) {
		GameObject g = new GameObject(name);
		GameObject.scene.Remove(g);
		return g;
	}

	static PrefabText wordPrefab() {
		GameObject g = prefab("PrefabText");
		g.AddComponent<TextMesh>().fontSize = 25;
		g.AddComponent<Renderer>();
		PrefabText text = g.AddComponent<PrefabText>();
		text.prefabFlash02 = prefab("PrefabFlash02").AddComponent<PrefabFlash02>();
		return text;
	}

	// The game scene, as the engine loads it.
	public static void Build() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<AudioSource>();
		Sounds sounds = camera.AddComponent<Sounds>();
		sounds.loseSound = new AudioClip { name = "lose" };
		sounds.winSound = new AudioClip { name = "win" };
		sounds.buttonSound = new AudioClip { name = "button" };
		sounds.boomSound = new AudioClip { name = "boom" };
		gameScript game = camera.AddComponent<gameScript>();
		game.gameSkin = new GUISkin();
		game.prefabText = word;
		game.explosion01b = explosion;
		new GameObject("AdmobVNTISObject").AddComponent<AdmobVNTIS>();
	}

	public static void Main(string[] args) {
		levelsScript.LEVEL = int.Parse(args[0]);
		stagesScript.STAGE = int.Parse(args[1]);
		foreach (string arg in args.Skip(2)) {
			if (arg == "--handheld") SystemInfo.deviceType = DeviceType.Handheld;
			else { string[] size = arg.Split('x'); Screen.width = int.Parse(size[0]); Screen.height = int.Parse(size[1]); }
		}
		Build();
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, shown = -1;
		string buttons = "";
		while (true) {
			if (Console.KeyAvailable) key(Console.ReadKey(true));
			double now = clock.Elapsed.TotalSeconds;
			string level = Engine.Frame((float)(now - last));
			last = now;
			if (level != null) Console.WriteLine("loads " + level);
			if (level == "game") Build();
			else if (level != null) return;
			// A window opening changes the buttons.
			string drawnButtons = string.Join(",", GUI.buttons);
			if (now - shown >= 1 || buttons != drawnButtons) {
				buttons = drawnButtons;
				shown = now;
				Console.WriteLine(plain(string.Join(" | ", GUI.drawn)) + "  words: " + string.Join(", ",
					UnityEngine.Object.FindObjectsOfType<PrefabText>().Select(w => w.GetComponent<TextMesh>().text + " at " + w.transform.position.y.ToString("0"))));
			}
			Thread.Sleep(30);
		}
	}

	static string plain(string text) {
		return Regex.Replace(text, "<[^>]*>", "").Replace('\n', ' ');
	}

	// Letters and space type, Backspace is Left Alt, digit N presses the Nth button drawn; the open
	// on-screen keyboard takes letters, space and Backspace, Enter is its Done, Escape cancels it.
	static void key(ConsoleKeyInfo k) {
		TouchScreenKeyboard board = TouchScreenKeyboard.opened;
		bool open = board != null && board.active;
		char c = char.ToLower(k.KeyChar);
		bool letter = c == ' ' || c >= 'a' && c <= 'z';
		if (c >= '1' && c <= '9') GUI.pressed = c - '1';
		else if (open && k.Key == ConsoleKey.Escape) board.Close(true);
		else if (open && k.Key == ConsoleKey.Enter) board.Close(false);
		else if (open && k.Key == ConsoleKey.Backspace) board.text = board.text.Substring(0, Math.Max(0, board.text.Length - 1));
		else if (open && letter) board.text += c;
		else if (k.Key == ConsoleKey.Escape) Input.Press(KeyCode.Escape);
		else if (k.Key == ConsoleKey.Backspace) Input.Press(KeyCode.LeftAlt);
		else if (c == ' ') Input.Press(KeyCode.Space);
		else if (letter) Input.Press(KeyCode.A + (c - 'a'));
	}
}
