// Stand-in for the Unity engine's runtime services (Time, Input, Screen, PlayerPrefs, Debug,
// Application, WaitForSeconds), written for this project's scripts. The host sets the input and
// the screen; PlayerPrefs live in a plain text file that the host names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum KeyCode { None = 0, Escape = 27, T = 116 }

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; }
		/// <summary>In pixels, origin at the bottom left.</summary>
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	/// <summary>Set by the host before each frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static float horizontal;
		public static Vector3 acceleration { get; set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) || keysDown.Contains(key); }
		/// <summary>
		/// Any axis but "Horizontal" gives 0 here. Unity reads the axes set in its input settings
		/// and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void Clear()
		{
			keysDown.Clear(); keysHeld.Clear(); touches.Clear();
			horizontal = 0; acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 800;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>Kept in a text file, one "int name=value" or "float name=value" a line.</summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		static string path;

		/// <summary>Host-side: names the file and reads what it holds.</summary>
		public static void Open(string file)
		{
			path = file;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] kind = line.Split(new[] { ' ' }, 2);
				int eq = kind.Length == 2 ? kind[1].LastIndexOf('=') : -1;
				if (eq < 0) continue;
				string key = kind[1].Substring(0, eq), text = kind[1].Substring(eq + 1);
				if (kind[0] == "int" && int.TryParse(text, out int i)) values[key] = i;
				if (kind[0] == "float" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
			}
		}

		static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, values.Select(p => (p.Value is int ? "int " : "float ") + p.Key + "=" + Text(p.Value)));
		}

		static string Text(object v) { return v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : v.ToString(); }

		/// <summary>Host-side: "name=value", a line each.</summary>
		public static IEnumerable<string> Lines() { return values.Select(p => p.Key + "=" + Text(p.Value)); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		/// <summary>
		/// Each set rewrites the whole file at once. Unity keeps changes in memory until
		/// PlayerPrefs.Save or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Loads the same way as LoadLevel and returns nothing. Unity's version loads in the
		/// background and returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) { Engine.RequestLoad(index); }
		public static void Quit() { Engine.quitRequested = true; }
	}
}
