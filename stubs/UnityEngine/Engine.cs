/*
 * Stand-in for the engine's frame loop and services (not the engine): the host calls Engine.Frame
 * for each frame, presses keys and buttons, and types into the on-screen keyboard; settings are kept
 * in a file and resources are read from the Resources folder beside the build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Engine {
		static string[] steps = { "Awake", "Start", "Update", "LateUpdate", "OnGUI" };

		// Runs one frame of the scene; returns the name of the scene that the frame loaded, else null.
		public static string Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			GUI.drawn.Clear();
			GUI.buttons.Clear();
			for (int s = 0; s < steps.Length; s++)
				foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
					if (b && b.gameObject.activeSelf && (s == 0 ? !b.awoken : s == 1 ? b.awoken && !b.started : b.started)) {
						if (s == 0) b.awoken = true;
						if (s == 1) b.started = true;
						b.call(steps[s]);
					}
			Input.down.Clear();
			GUI.pressed = -1;
			string level = Application.loading;
			Application.loading = null;
			if (level != null) Unload();
			return level;
		}

		public static void Unload() {
			foreach (GameObject g in GameObject.scene.ToArray()) Object.Destroy(g);
		}
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public static class Application {
		internal static string loading;
		public static void LoadLevel(string name) { loading = name; }
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	public enum DeviceType { Handheld, Desktop }

	public static class SystemInfo {
		public static DeviceType deviceType = DeviceType.Desktop;
	}

	public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, LeftAlt, Escape }

	// Keys that the host pressed are down for the next frame.
	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static void Press(KeyCode key) { down.Add(key); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public enum TouchScreenKeyboardType { Default }

	// Opens only on a handheld device; the host types into the text, and closes it with Done or Cancel.
	public class TouchScreenKeyboard {
		public static TouchScreenKeyboard opened;
		public string text;
		public bool active, done, wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection,
		                                       bool multiline, bool secure, bool alert, string placeholder) {
			return opened = new TouchScreenKeyboard { text = text, active = SystemInfo.deviceType == DeviceType.Handheld };
		}

		public void Close(bool cancel) {
			active = false;
			done = !cancel;
			wasCanceled = cancel;
		}
	}

	public static class PlayerPrefs {
		public static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> read() {
			if (!File.Exists(file)) return new Dictionary<string, int>();
			return File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		public static bool HasKey(string key) { return read().ContainsKey(key); }
		public static int GetInt(string key) { return read().GetValueOrDefault(key); }

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		public static Object Load(string path, Type type) {
			bool text = type == typeof(TextAsset);
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + (text ? ".txt" : ".png"));
			if (!File.Exists(file)) return null;
			return text ? new TextAsset { text = File.ReadAllText(file) } : new Texture2D();
		}
	}
}
