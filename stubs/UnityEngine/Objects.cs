/*
 * Stand-in for the engine's objects (not the engine): scene objects with their components, prefabs
 * as templates outside the scene, and the components that the game's scripts use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object reads as false, as a missing one does.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Copies the component's object with every component's field values.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component {
			GameObject copy = new GameObject(original.gameObject.name + "(Clone)");
			copy.transform.position = position;
			foreach (Component c in original.gameObject.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b) b.awoken = b.started = false;
				copy.components.Add(clone);
			}
			return copy.GetComponent<T>();
		}

		public static void Destroy(GameObject obj) {
			GameObject.scene.Remove(obj);
			obj.destroyed = true;
			foreach (Component c in obj.components) c.destroyed = true;
		}

		// Components of the active objects of the scene.
		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	// A new game object stands in the scene; the host takes a prefab out of it.
	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) { this.name = name; scene.Add(this); }
		public void SetActive(bool value) { activeSelf = value; }
		public static GameObject Find(string name) { return scene.Find(g => g.activeSelf && g.name == name); }
		public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	// Objects have no parents here, so the local position is the position.
	public class Transform {
		public Vector3 position;
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public void Translate(Vector3 move) { position = new Vector3(position.x + move.x, position.y + move.y, position.z + move.z); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		internal void call(string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
				.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color;
		public int fontSize;
	}

	// The bounds of the object's text: 0.06 units wide a letter and 0.1 high for each point of the font size.
	public class Renderer : Component {
		public Bounds bounds {
			get {
				TextMesh mesh = GetComponent<TextMesh>();
				int letters = Regex.Replace(mesh.text, "<[^>]*>", "").Length;
				return new Bounds { size = new Vector3(letters * mesh.fontSize * 0.06f, mesh.fontSize * 0.1f, 0) };
			}
		}
	}

	// Plays nothing: says what it would play.
	public class AudioSource : Component {
		public float volume = 1;
		public void Play() { Console.WriteLine("music plays at volume " + volume); }
		public void Pause() { Console.WriteLine("music paused"); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("sound " + clip.name + " at volume " + volumeScale); }
	}

	public class AudioClip : Object { }
	public class Texture2D : Object { }
	public class TextAsset : Object { public string text; }
	public class GUIText { }
}
