// Stand-in for the engine's static services: time, input, log and level loading, fed by Engine.
using System;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Escape, K, L }

	public static class Input {
		public static Vector3 mousePosition;
		public static string inputString { get; internal set; } = "";
		public static bool GetKey(string name) => Engine.held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key.ToString().ToLower());
	}

	public static class Debug {
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }

		static void Write(string level, object message) {
			Engine.Logs.Add(level + ": " + message);
			Console.WriteLine(level + ": " + message);
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}
}
