// Stands in for the Unity engine: objects, components and transforms, kept plainly in memory.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/// <summary>
		/// The rotation argument is ignored here and only the position is set, unlike Unity, which
		/// applies the rotation to the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = original is GameObject ? (GameObject) original : ((Component) original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(go, null, map);
			// Fields of the clone that point inside the original point at the matching clone parts.
			foreach (Object o in map.Values) {
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						Object v = f.GetValue(o) as Object;
						if (!ReferenceEquals(v, null) && map.ContainsKey(v)) f.SetValue(o, map[v]);
					}
				}
			}
			copy.transform.position = position;
			return map[original];
		}

		static GameObject Clone(GameObject go, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(go.name);
			copy.layer = go.layer;
			copy.tag = go.tag;
			copy.components.Clear();
			map[go] = copy;
			foreach (Component c in go.components) {
				Component cc = (Component) c.MemberwiseClone();
				cc.gameObject = copy;
				if (cc is MonoBehaviour) ((MonoBehaviour) cc).started = false;
				if (cc is Animator) ((Animator) cc).values = new Dictionary<string, object>(((Animator) c).values);
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform.children = new List<Transform>();
			copy.transform.SetParent(parent);
			foreach (Transform child in go.transform.children) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) {
			Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// This stub marks the whole root as kept even when the target is a child, unlike Unity,
		/// where DontDestroyOnLoad only works on root objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is GameObject ? (GameObject) target : ((Component) target).gameObject;
			go.root.kept = true;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects) {
				if (go.live) found.AddRange(go.components.FindAll(c => type.IsInstanceOfType(c)));
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		public int layer;
		public string tag = "Untagged";
		/// <summary>For the host: a prefab is only cloned, never updated.</summary>
		public bool prefab;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return (Transform) components[0]; }
		}

		internal GameObject root {
			get { return transform.parent ? transform.parent.gameObject.root : this; }
		}

		internal bool live {
			get { return !destroyed && !root.prefab; }
		}

		public Component GetComponent(Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component AddComponent(Type componentType) {
			Component c = (Component) Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T) AddComponent(typeof(T));
		}

		/// <summary>Calls the method on every script of the object, enabled or not.</summary>
		public void SendMessage(string methodName, object value = null) {
			// A method that no script defines is skipped silently here, unlike Unity, which by
			// default logs an error when no receiver is found.
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent(typeof(Rigidbody2D)) as Rigidbody2D; }
		}

		public AudioSource audio {
			get { return GetComponent(typeof(AudioSource)) as AudioSource; }
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public Component GetComponent(string type) {
			return gameObject.components.Find(c => {
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true;
				return false;
			});
		}

		public Component GetComponentInParent(Type type) {
			for (Transform t = transform; t; t = t.parent) {
				if (t.GetComponent(type)) return t.GetComponent(type);
			}
			return null;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public struct Quaternion {
	}

	/// <summary>Positions leave rotation out: a child sits at its parent's position plus the parent's scale times its local position.</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value) {
			if (_parent) _parent.children.Remove(this);
			_parent = value;
			if (value) value.children.Add(this);
		}

		public Vector3 lossyScale {
			get { return _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale; }
		}

		public Vector3 position {
			get { return _parent ? _parent.position + Vector3.Scale(_parent.lossyScale, localPosition) : localPosition; }
			set {
				if (!_parent) {
					localPosition = value;
					return;
				}
				Vector3 s = _parent.lossyScale;
				Vector3 d = value - _parent.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Vector3 eulerAngles {
			get { return _parent ? _parent.eulerAngles + localEulerAngles : localEulerAngles; }
			set { localEulerAngles = _parent ? value - _parent.eulerAngles : value; }
		}

		/// <summary>
		/// This always returns an empty Quaternion, unlike Unity, which returns the transform's
		/// actual rotation.
		/// </summary>
		public Quaternion rotation {
			get { return new Quaternion(); }
		}
	}
}
