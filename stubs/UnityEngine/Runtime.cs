// Stand-in for the game engine's (UnityEngine) runtime services and built-in components: time, input,
// application, saved preferences, logging, resources, audio, camera, animation, particles and colliders.
// Only the members that the game calls; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	/// <summary>
	/// Engine services and built-in components backed by fixed answers or the shared Engine clock:
	/// time reads Engine.now, Input keeps held and just-pressed key names until EndFrame clears the
	/// latter, and PlayerPrefs loads its file on first use and rewrites it on every set.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Escape, Return, Pause, C }
	public enum DeviceOrientation { Unknown, Portrait, FaceUp, FaceDown }
	public enum FontStyle { Normal, Bold }

	public class HideInInspector : Attribute {
	}

	public static class Time {
		/// <summary>
		/// A fixed step from targetFrameRate (1/60 s when unset), not a measured frame time as in
		/// Unity.
		/// </summary>
		public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
		public static float time { get { return (float)Engine.now; } }
		/// <summary>
		/// Same as time here; Unity's counts real seconds even when game time is scaled or paused.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
	}

	public static class Input {
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();

		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }

		/// <summary>
		/// The host presses or releases a key by name ("mouse" is the first mouse button).
		/// </summary>
		public static void SetKey (string key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}

		internal static void EndFrame () { down.Clear(); }

		public static bool GetKeyDown (string name) { return down.Contains(name); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains(key.ToString().ToLower()); }
		public static bool GetKey (KeyCode key) { return held.Contains(key.ToString().ToLower()); }
		/// <summary>
		/// The button number is ignored: any button reads the one "mouse" key, while Unity tells
		/// buttons apart.
		/// </summary>
		public static bool GetMouseButton (int button) { return held.Contains("mouse"); }
		public static bool GetMouseButtonDown (int button) { return down.Contains("mouse"); }
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return false; } }
		public static bool hasQuit { get; private set; }

		public static void LoadLevel (string name) { Engine.pendingLevel = name; }
		public static void Quit () { hasQuit = true; }
		public static void OpenURL (string url) { Debug.Log("Open URL: " + url); }
	}

	/// <summary>
	/// Saved values, kept in a plain text file (one "key, type, value" line each, tab-separated) at path.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string file = "PlayerPrefs.txt";

		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						string[] parts = line.Split('\t');
						if (parts.Length == 3) values[parts[0]] = parts[1] == "int" ? (object)int.Parse(parts[2]) : parts[2];
					}
				}
				return values;
			}
		}

		static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values) lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt (string key, int value) { Values[key] = value; Save(); }
		public static void SetString (string key, string value) { Values[key] = value; Save(); }
		public static void DeleteAll () { Values.Clear(); Save(); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine("Warning: " + message); }
	}

	public class TextAsset : Object {
		public string text = string.Empty;
	}

	public static class Resources {
		/// <summary>
		/// Reads Resources/NAME.txt beside the assembly as a text asset; null where there is none.
		/// </summary>
		public static T Load<T> (string name) where T : Object {
			string file = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources", name + ".txt");
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return new TextAsset { name = name, text = File.ReadAllText(file) } as T;
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public AudioClip clip;

		public void PlayOneShot (AudioClip oneShot) { }
		public void Play () { }
		public void Stop () { }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Font : Object {
	}

	public class Texture2D : Object {
	}

	public class Sprite : Object {
	}

	public class Material {
		public Texture2D mainTexture;
	}

	public class MeshRenderer : Component {
		public Material material = new Material();
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (Component c in Engine.components) {
					if (c is Camera cam && c.tag == "MainCamera" && c.gameObject.activeInHierarchy) return cam;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the point unchanged; Unity projects it through the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint (Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return position; }
	}

	public class AnimationClip : Object {
	}

	public class AnimationState {
		public bool enabled;
		public float weight;
		public float normalizedTime;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public bool isPlaying;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public void Play () { isPlaying = true; }
		public void Sample () { isPlaying = false; }
	}

	public class ParticleSystem : Component {
		public float startSpeed = 5;
		public float emissionRate = 10;
	}

	/// <summary>
	/// A box of this size around the object's position; overlaps raise OnTriggerEnter.
	/// </summary>
	public class Collider : Behaviour {
		public Vector3 size = Vector3.one;
	}
}
