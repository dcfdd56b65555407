// Stand-in for the game engine (UnityEngine): its objects, components and transforms, with only the
// members that the game's scripts, the example host and the tests call. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Objects, components and transforms kept in the Engine's shared lists: an unparented
	/// GameObject sits in Engine.roots and each attached component in Engine.components, which
	/// FindObjectOfType and Camera.main scan. An object counts as gone once its destroyed flag is
	/// set, and activation changes go to Engine.Activate, Deactivate or Wake.
	/// </summary>
	public class Object {
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// The rotation argument is ignored here, while Unity applies it to the clone.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Engine.CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			if (clone.activeInHierarchy) Engine.Activate(clone);
			return (T)map[original];
		}

		/// <summary>
		/// Only a GameObject is destroyed; a component passed in stays attached, whereas Unity
		/// removes that component.
		/// </summary>
		public static void Destroy (Object o) {
			GameObject go = o as GameObject;
			if (go) Engine.Destroy(go);
		}

		public static void DontDestroyOnLoad (Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType (Type type) {
			foreach (Component c in Engine.components) {
				if (type.IsInstanceOfType(c) && c && c.gameObject.activeInHierarchy) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name, params Type[] componentTypes) {
			this.name = name;
			transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.roots.Add(this);
			foreach (Type t in componentTypes) {
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			}
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal void Attach (Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		public void SetActive (bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			Attach(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default(T);
		}

		/// <summary>
		/// Inactive children are searched too, while Unity's form without includeInactive skips
		/// them.
		/// </summary>
		public T GetComponentInChildren<T> () {
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!activeInHierarchy) return;
			if (options == SendMessageOptions.RequireReceiver && !components.Exists(c => Engine.Methods(c.GetType(), methodName).Length > 0)) {
				Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
			}
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		/// <summary>
		/// options is ignored: every object gets DontRequireReceiver, so no missing-receiver
		/// warning appears, while Unity honours the option.
		/// </summary>
		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			List<GameObject> all = new List<GameObject>();
			Engine.Collect(this, all);
			foreach (GameObject go in all) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public void BroadcastMessage (string methodName, SendMessageOptions options) {
			BroadcastMessage(methodName, null, options);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T>(); }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			gameObject.SendMessage(methodName, null, options);
		}

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.BroadcastMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken;
		internal bool live;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public bool useGUILayout = true;

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.now + time, repeat = -1 });
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.now + time, repeat = repeatRate });
		}

		public void CancelInvoke (string methodName) {
			Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public void StartCoroutine (string methodName) {
			IEnumerator routine = (IEnumerator)Engine.Call(this, methodName, null);
			if (routine != null && routine.MoveNext()) {
				Engine.coroutines.Add(new Engine.Routine { owner = this, routine = routine, frame = Engine.frame });
			}
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 euler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Engine.roots.Add(gameObject);
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		internal virtual Vector3 Offset { get { return localPosition; } }

		public Vector3 position {
			// Parent rotation and scale are not applied; Unity's world position includes both.
			get { return (parentTransform == null ? Vector3.zero : parentTransform.position) + Offset; }
			set { localPosition += value - position; }
		}

		public Vector3 localEulerAngles {
			get { return euler; }
			set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}

		/// <summary>
		/// Same as the local angles; Unity adds the parents' rotation.
		/// </summary>
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

		public void Rotate (Vector3 angles) {
			localEulerAngles = euler + angles;
		}

		public void Rotate (float x, float y, float z) {
			Rotate(new Vector3(x, y, z));
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator () {
			return children.ToArray().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;

		internal override Vector3 Offset { get { return localPosition + (Vector3)anchoredPosition; } }
	}
}
