// Stand-in for the host's part of the engine: prefabs, frames, clicks, keys, typed text and the
// level build list. No script in src/ calls it; the example and the tests do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
		internal static object pendingLevel;
		static List<(string name, Action build)> levels = new List<(string, Action)>();

		// what Debug wrote, a line each: "Log: ...", "Warning: ...", "Error: ..."
		public static List<string> Logs = new List<string>();

		internal static List<GameObject> Scene() => objects.Where(g => g.InScene).ToList();

		static List<MonoBehaviour> Scripts() => Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// a GameObject kept out of the scene, to be copied by Instantiate
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

		public static void Frame(float deltaTime = 0.02f) {
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour m in Scripts()) if (!m.awoken && !m.Dead) m.Wake();
			foreach (MonoBehaviour m in Scripts()) {
				if (!m.started && m.enabled && !m.Dead) {
					m.started = true;
					m.Call("Start", null);
				}
			}
			foreach (MonoBehaviour m in Scripts()) if (m.started && m.enabled && !m.Dead) m.Call("Update", null);
			Physics.Step();
			foreach (Object o in doomed.ToList()) o.Vanish();
			doomed.Clear();
			if (pendingLevel != null) LoadPending();
			pressed.Clear();
			Input.inputString = "";
		}

		static void LoadPending() {
			int index = pendingLevel is string name ? levels.FindIndex(l => l.name == name) : (int)pendingLevel;
			if (index < 0 || index >= levels.Count) Debug.LogError("Level '" + pendingLevel + "' couldn't be loaded: it is not in the build list");
			else {
				foreach (GameObject g in Scene().Where(g => g.transform.parent == null && !g.keep)) g.Vanish();
				Application.loadedLevel = index;
				levels[index].build();
			}
			pendingLevel = null;
		}

		// a click: the message goes to the object when it has an enabled collider
		public static void Mouse(GameObject target, string message) {
			if (target.collider != null && target.collider.enabled) target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}

		public static void Press(string key) {
			held.Add(key);
			pressed.Add(key);
		}

		public static void Release(string key) { held.Remove(key); }
		public static void Type(string text) { Input.inputString = text; }
		public static void AddLevel(string name, Action build) { levels.Add((name, build)); }

		public static void Reset() {
			objects.Clear();
			doomed.Clear();
			held.Clear();
			pressed.Clear();
			levels.Clear();
			Logs.Clear();
			Physics.ignored.Clear();
			Physics.touching.Clear();
			pendingLevel = null;
			Application.loadedLevel = 0;
			Input.mousePosition = Vector3.zero;
			Input.inputString = "";
		}
	}
}
