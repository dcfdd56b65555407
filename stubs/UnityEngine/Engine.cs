// Stand-in for the game engine's (UnityEngine) player loop: the object lifecycle, frames, messages,
// Invoke, coroutines, level loading and trigger overlaps. The host program drives it; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Invocation {
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
		}

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> coroutines = new List<Routine>();
		internal static double now;
		internal static int frame;
		internal static string pendingLevel;
		static List<Action> inputs = new List<Action>();
		static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilders = new List<Action>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		/// <summary>
		/// Registers a level: its builder makes the level's objects; its index is the registration order.
		/// </summary>
		public static void AddScene (string name, Action build) {
			sceneNames.Add(name);
			sceneBuilders.Add(build);
		}

		/// <summary>
		/// Queues an input event (a tap, a drag step) for the next frame.
		/// </summary>
		public static void Post (Action input) {
			inputs.Add(input);
		}

		public static void Frame () {
			frame++;
			now += Time.deltaTime;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb && !mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			Action[] events = inputs.ToArray();
			inputs.Clear();
			foreach (Action input in events) Guard(input);
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update", null);
			}
			RunInvokes();
			foreach (Routine r in coroutines.ToArray()) {
				if (r.frame == frame || !coroutines.Contains(r)) continue;
				// Coroutines resume once per frame whatever they yield; a WaitForSeconds or other
				// yield instruction is not waited on here, unlike Unity.
				if (!r.owner || !r.owner.gameObject.activeInHierarchy || !Guard(() => { if (!r.routine.MoveNext()) coroutines.Remove(r); })) {
					coroutines.Remove(r);
				}
			}
			// Overlaps are checked once per frame after Update, Invoke and coroutines; Unity
			// reports them in its physics step before Update.
			CheckTriggers();
			if (pendingLevel != null) LoadLevel();
			Input.EndFrame();
		}

		static void RunInvokes () {
			while (true) {
				Invocation next = null;
				foreach (Invocation i in invokes) {
					if (i.due <= now + 1e-6 && (next == null || i.due < next.due)) next = i;
				}
				if (next == null) return;
				if (next.repeat > 0) next.due += next.repeat;
				else invokes.Remove(next);
				if (next.target) Call(next.target, next.method, null);
				else invokes.Remove(next);
			}
		}

		static void CheckTriggers () {
			List<Collider> live = new List<Collider>();
			foreach (Component c in components) {
				if (c is Collider col && col.enabled && c.gameObject.activeInHierarchy) live.Add(col);
			}
			HashSet<(Collider, Collider)> current = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					Vector3 d = a.transform.position - b.transform.position;
					Vector3 reach = (a.size + b.size) / 2;
					// The box test uses only positions and sizes, ignoring rotation, scale,
					// trigger flags and rigidbodies, and it sends only OnTriggerEnter. Unity needs
					// a trigger collider and a rigidbody, and it also sends Stay and Exit.
					if (Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z) current.Add((a, b));
				}
			}
			foreach ((Collider a, Collider b) in current) {
				if (overlaps.Contains((a, b))) continue;
				if (a && b) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a && b) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
			overlaps = current;
		}

		static void LoadLevel () {
			int index = sceneNames.IndexOf(pendingLevel);
			pendingLevel = null;
			if (index < 0) return;
			foreach (GameObject go in roots.ToArray()) {
				if (!go.keepOnLoad) Destroy(go);
			}
			sceneBuilders[index]();
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject go in roots.ToArray()) Collect(go, all);
			foreach (GameObject go in all) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Collect (GameObject go, List<GameObject> all) {
			all.Add(go);
			foreach (Transform child in go.transform) Collect(child.gameObject, all);
		}

		internal static void Wake (Component c) {
			Behaviour b = c as Behaviour;
			if (b == null || !c.gameObject.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(c, "Awake", null);
			}
			if (b.enabled && !b.live && c.gameObject.activeInHierarchy) {
				b.live = true;
				Call(c, "OnEnable", null);
			}
		}

		/// <summary>
		/// The object has just become active in the hierarchy: Awake (once) and OnEnable, parents first.
		/// </summary>
		internal static void Activate (GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach (Transform child in go.transform) {
				if (go.activeInHierarchy && child.gameObject.activeInHierarchy) Activate(child.gameObject);
			}
		}

		internal static void Deactivate (GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b == null || !b.live) continue;
				b.live = false;
				coroutines.RemoveAll(r => r.owner == c);
				Call(c, "OnDisable", null);
			}
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void Destroy (GameObject go) {
			if (go.activeInHierarchy) Deactivate(go);
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			foreach (GameObject x in all) {
				x.destroyed = true;
				foreach (Component c in x.components) {
					c.destroyed = true;
					components.Remove(c);
				}
			}
		}

		/// <summary>
		/// Copies an object, its children and components (fields copied, engine state fresh); references
		/// into the copied tree point at the copies.
		/// </summary>
		internal static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map) {
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject clone = CloneObject(source, map, pairs);
			foreach ((Component from, Component to) in pairs) {
				for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (t == typeof(Transform) && (f.Name == "children" || f.Name == "parentTransform")) continue;
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
			return clone;
		}

		static GameObject CloneObject (GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
			GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			clone.active = source.active;
			clone.tag = source.tag;
			map[source] = clone;
			map[source.transform] = clone.transform;
			pairs.Add((source.transform, clone.transform));
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				clone.Attach(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in source.transform) {
				CloneObject(child.gameObject, map, pairs).transform.parent = clone.transform;
			}
			return clone;
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Object[] array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array[i], map), i);
				return copy;
			}
			return value;
		}

		static bool Guard (Action action) {
			try {
				action();
				return true;
			} catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Console.WriteLine("Exception: " + e);
				return false;
			}
		}

		/// <summary>
		/// Calls every method of that name, public or not, with no parameter or one, on the component.
		/// </summary>
		internal static object Call (Component target, string name, object value) {
			object result = null;
			foreach (MethodInfo m in Methods(target.GetType(), name)) {
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				Guard(() => result = m.Invoke(target, args));
			}
			return result;
		}

		internal static MethodInfo[] Methods (Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo[] found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
					}
				}
				found = list.ToArray();
				methods[(type, name)] = found;
			}
			return found;
		}
	}
}
