// Stands in for the Unity engine's player loop. For the host (the start and the tests): build
// objects, set Input.axes and Input.buttons, call Engine.Step() once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>Builds level n; Application.LoadLevel asks it at the end of the frame.</summary>
		public static Action<int> levelBuilder;
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static int frame;
		internal static int levelToLoad = -1;

		public static void Reset() {
			objects.Clear();
			destroys.Clear();
			frame = 0;
			levelToLoad = -1;
			Random.rng = new System.Random(0);
			Input.axes.Clear();
			Input.buttons.Clear();
			Input.before.Clear();
			AudioSource.played.Clear();
			Physics2D.contacts.Clear();
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, LateUpdate, then destroys and a level load.</summary>
		public static void Step() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			Each("FixedUpdate");
			Physics2D.Step();
			Each("Update");
			Each("LateUpdate");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value <= Time.time) {
					destroys.Remove(d);
					Kill(d.Key);
				}
			}
			Input.before = new HashSet<string>(Input.buttons);
			frame++;
			if (levelToLoad >= 0) Load(levelToLoad);
		}

		/// <summary>Removes every object not kept by DontDestroyOnLoad and builds level n.</summary>
		public static void Load(int level) {
			levelToLoad = -1;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.root.kept) Kill(go);
			}
			Application.loadedLevel = level;
			levelBuilder(level);
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				if (go.live) foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour) c).enabled) list.Add((MonoBehaviour) c);
			}
			return list;
		}

		static void Each(string method) {
			foreach (MonoBehaviour b in Behaviours()) if (b.started) Call(b, method, null);
		}

		/// <summary>Calls a script's method, with its parameter or, where it is written without one, without.</summary>
		internal static void Call(Component c, string method, object value) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { value }, null);
		}

		static void Kill(Object o) {
			if (o is Component) {
				((Component) o).gameObject.components.Remove((Component) o);
				o.destroyed = true;
				return;
			}
			GameObject go = (GameObject) o;
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.transform.SetParent(null);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}
