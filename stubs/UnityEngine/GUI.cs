/*
 * Stand-in for the engine's immediate-mode GUI (not a renderer): lays nothing out and draws nothing.
 * Each frame it records the texts drawn (labels, boxes, window titles and their contents) and the
 * buttons in order; the button that the host pressed returns true in the next frame.
 */
using System.Collections.Generic;

namespace UnityEngine {

	public class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static List<string> drawn = new List<string>(), buttons = new List<string>();
		public static int pressed = -1;
		static GUISkin current = new GUISkin();

		public delegate void WindowFunction(int id);

		public static GUISkin skin { get { return current; } set { current = value ?? new GUISkin(); } }

		public static void Box(Rect position, string text) { draw(text); }

		/// <summary>
		/// Unlike Unity, where a button returns true when it is clicked, a button here returns true
		/// when its position among this frame's buttons equals the index the host set in
		/// GUI.pressed.
		/// </summary>
		public static bool Button(Rect position, string text) {
			draw(text);
			buttons.Add(text);
			return buttons.Count - 1 == pressed;
		}

		internal static void draw(string text) { if (text != "") drawn.Add(text); }
	}

	public class GUILayout {
		/// <summary>
		/// Unlike Unity's options, which carry the given width or height into layout, the options
		/// in this stub carry nothing and the argument is dropped.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static void BeginArea(Rect area) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(Texture2D image, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.draw(text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.draw(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(new Rect(), text); }

		public static Rect Window(int id, Rect area, GUI.WindowFunction func, string title) {
			GUI.draw(title);
			func(id);
			return area;
		}
	}

	public class GUILayoutOption { }
	public class GUISkin { public GUIStyle box = new GUIStyle(), label = new GUIStyle(); }
	public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); public TextAnchor alignment; }
	public class GUIStyleState { public Texture2D background; }
	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }
}
