// Stand-in for the Unity engine: what the scripts and the example call, and the frame loop (Engine).
// AudioSource is the speaker: it prints each clip it starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }

	public class Object
	{
		public string name;

		internal static IEnumerable <Component> active => GameObject.All.Where (g => g.activeInHierarchy).SelectMany (g => g.components);

		public static T FindObjectOfType <T> () where T : Object => active.OfType <T> ().FirstOrDefault ();
	}

	public class GameObject : Object
	{
		public static List <GameObject> All = new List <GameObject> ();
		internal List <Component> components = new List <Component> ();
		public GameObject parent;
		public bool activeSelf;

		public GameObject (string name, GameObject parent = null, bool active = true)
		{
			this.name = name;
			this.parent = parent;
			activeSelf = active;
			All.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

		/// <summary>
		/// Only sets the flag; Unity would also send OnEnable or OnDisable to the object's scripts.
		/// </summary>
		public void SetActive (bool b) => activeSelf = b;

		public T AddComponent <T> () where T : Component, new ()
		{
			T c = new T { gameObject = this, name = name };
			components.Add (c);
			return c;
		}

		public T GetComponent <T> () => components.OfType <T> ().FirstOrDefault ();

		internal bool IsUnder (GameObject root) => this == root || parent != null && parent.IsUnder (root);

		/// <summary>
		/// A method that no component has is ignored silently, while Unity's default logs an error
		/// for a message with no receiver.
		/// </summary>
		public void SendMessage (string method, object value = null)
		{
			foreach (Component c in components.ToList ())
				c.Message (method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public T GetComponent <T> () => gameObject.GetComponent <T> ();

		public T GetComponentInParent <T> () =>
			GameObject.All.Where (g => gameObject.IsUnder (g)).Reverse ().Select (g => g.GetComponent <T> ()).FirstOrDefault (c => c != null);

		public T GetComponentInChildren <T> () =>
			GameObject.All.Where (g => g.IsUnder (gameObject)).Select (g => g.GetComponent <T> ()).FirstOrDefault (c => c != null);

		internal object Message (string method, object value = null) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, value == null ? null : new[] { value });
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal Dictionary <IEnumerator, int> routines = new Dictionary <IEnumerator, int> ();

		public void StartCoroutine (string method) => Engine.Step (this, (IEnumerator)Message (method));

		public void StartCoroutine (IEnumerator routine) => Engine.Step (this, routine);

		public void StopAllCoroutines () => routines.Clear ();

		public static void print (object message) => Debug.Log (message);
	}

	// The frame loop, 60 frames a second: Update on enabled scripts of active objects, then the coroutines' steps.
	public static class Engine
	{
		public static int frame;

		/// <summary>
		/// Awake and Start go only to scripts on objects active at load; Unity sends them when an
		/// object is activated later, but here that never happens.
		/// </summary>
		public static void Load ()
		{
			List <MonoBehaviour> scripts = Object.active.OfType <MonoBehaviour> ().ToList ();
			scripts.ForEach (s => s.Message ("Awake"));
			scripts.ForEach (s => s.Message ("Start"));
		}

		public static void Frame ()
		{
			List <MonoBehaviour> scripts = GameObject.All.SelectMany (g => g.components).OfType <MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour s in scripts)
				if (s.enabled && s.gameObject.activeInHierarchy)
					s.Message ("Update");
			foreach (MonoBehaviour s in scripts) {
				if (!s.gameObject.activeInHierarchy)
					s.StopAllCoroutines ();
				foreach (KeyValuePair <IEnumerator, int> r in s.routines.ToList ())
					if (r.Value <= frame && s.routines.ContainsKey (r.Key))
						Step (s, r.Key);
			}
			++frame;
			Input.mouseDown = Input.escapeDown = false;
		}

		internal static void Step (MonoBehaviour script, IEnumerator routine)
		{
			script.routines.Remove (routine);
			if (routine.MoveNext ())
				script.routines [routine] = frame + (routine.Current is WaitForSeconds w ? (int)Math.Round (w.seconds * 60) : 1);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public class BoxCollider2D : Behaviour { }

	public class SpriteRenderer : Component
	{
		public Color color = Vector4.one;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Vector4.one;
	}

	public class AudioSource : Component
	{
		public bool mute;
		public AudioClip clip;

		public void Play () => PlayOneShot (clip);

		public void PlayOneShot (AudioClip clip) => Debug.Log ("♪ " + name + ": " + clip?.name + (mute ? " (muted)" : string.Empty));
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

		/// <summary>
		/// Drops trailing zeros, as in RGBA(1, 1, 1, 0.025); Unity prints three decimals.
		/// </summary>
		public override string ToString () => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4 (float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

		public static Vector4 one => new Vector4 (1, 1, 1, 1);
		public static Vector4 zero => new Vector4 ();

		public static Vector4 MoveTowards (Vector4 from, Vector4 to, float maxDistance)
		{
			Vector4 d = new Vector4 (to.x - from.x, to.y - from.y, to.z - from.z, to.w - from.w);
			float t = MathF.Min (1, maxDistance / MathF.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z + d.w * d.w));
			return new Vector4 (from.x + d.x * t, from.y + d.y * t, from.z + d.z * t, from.w + d.w * t);
		}

		public static implicit operator Color (Vector4 v) => new Color (v.x, v.y, v.z, v.w);
		public static implicit operator Vector4 (Color c) => new Vector4 (c.r, c.g, c.b, c.a);
	}

	public static class Resources
	{
		public static T[] LoadAll <T> (string path) where T : Object, new () =>
			Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "Resources", path)).Order (StringComparer.Ordinal).Select (f => {
				T asset = new T { name = Path.GetFileNameWithoutExtension (f) };
				if (asset is TextAsset t)
					t.text = File.ReadAllText (f);
				return asset;
			}).ToArray ();
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are held only in memory here, unlike Unity, which keeps them on the device between
		/// runs.
		/// </summary>
		public static Dictionary <string, object> values = new Dictionary <string, object> ();

		public static int GetInt (string key) => values.GetValueOrDefault (key) is int i ? i : 0;

		public static void SetInt (string key, int value) => values [key] = value;

		public static string GetString (string key) => values.GetValueOrDefault (key) as string ?? string.Empty;

		public static void DeleteKey (string key) => values.Remove (key);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool mouseDown, escapeDown;

		/// <summary>
		/// The button argument is ignored and any simulated press counts, unlike Unity, which tests
		/// the given button.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => mouseDown;

		/// <summary>
		/// The key argument is ignored, and only the simulated back press counts.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) => escapeDown;
	}

	public static class Debug
	{
		public static TextWriter Out = Console.Out;

		public static void Log (object message) => Out.WriteLine (message);

		public static void LogError (object message) => Out.WriteLine ("error: " + message);
	}

	public static class Application
	{
		/// <summary>
		/// Only logs the link; Unity would open it.
		/// </summary>
		public static void OpenURL (string url) => Debug.Log ("opens " + url);
	}

	// Stand-in for the device's Android bridge: the android_id that it answers is this machine's name, never empty.
	public class AndroidJavaObject
	{
		public T Call <T> (string method) where T : new () => new T ();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) { }

		public T GetStatic <T> (string field) where T : new () => new T ();

		public T CallStatic <T> (string method, params object[] args) => (T)(object)(Environment.MachineName is { Length: > 0 } machine ? machine : "localhost");
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Button : Behaviour { }
}
