// Stand-in for the Unity engine: Time, Screen, Application, PlayerPrefs (kept in a file), Input (answering
// what the host pressed) and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			unscaledTime += frame;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Screen
	{
		public static bool showCursor = true;
		public static int width = 1280;
		/// <summary>
		/// These are fixed at 1280 by 720 unless assigned, unlike Unity, where they report the size
		/// of the actual window.
		/// </summary>
		public static int height = 720;
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		/// <summary>Ends the scene at the end of this frame and tells the host (Engine.LevelRequested) which scene to load.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	/// <summary>Kept in memory; Save writes them to File, read back at the first use after a start.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		/// <summary>The file the prefs are kept in; UNITY_PLAYERPREFS, else PlayerPrefs.txt in the user's data folder.</summary>
		public static string File = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn", "PlayerPrefs.txt");

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Reload();
				return values;
			}
		}

		/// <summary>Drops what is unsaved and reads File again, as a new start of the game does.</summary>
		public static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				values[key] = parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
			StringBuilder text = new StringBuilder();
			foreach (var pair in Values)
			{
				string type = pair.Value is float ? "f" : "s";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : (string)pair.Value;
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			System.IO.File.WriteAllText(File, text.ToString());
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		private static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		/// <summary>The keys held now (for the host and tests; Unity has no such call).</summary>
		public static IEnumerable<string> Keys { get { return Values.Keys.ToList(); } }
	}

	/// <summary>Answers what the host pressed for this frame (Engine.Press).</summary>
	public static class Input
	{
		private static Dictionary<string, float> next = new Dictionary<string, float>();
		private static Dictionary<string, float> now = new Dictionary<string, float>();
		private static Dictionary<string, float> before = new Dictionary<string, float>();

		internal static void SetNextFrame(string[] held)
		{
			next = new Dictionary<string, float>();
			foreach (string item in held.Where(h => !string.IsNullOrWhiteSpace(h)))
			{
				string[] parts = item.Trim().Split('=');
				next[parts[0]] = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f;
			}
		}

		internal static void NextFrame()
		{
			before = now;
			now = next;
		}

		internal static void Reset()
		{
			next = new Dictionary<string, float>();
			now = new Dictionary<string, float>();
			before = new Dictionary<string, float>();
		}

		/// <summary>
		/// A button or axis name that was never pressed simply gives false or 0 here, unlike Unity,
		/// which throws for a name not set up in the input settings; GetAxis also returns the
		/// host's value at once, where Unity smooths keyboard axes.
		/// </summary>
		public static bool GetButton(string name) { return now.ContainsKey(name); }
		public static bool GetButtonDown(string name) { return now.ContainsKey(name) && !before.ContainsKey(name); }
		public static bool GetButtonUp(string name) { return !now.ContainsKey(name) && before.ContainsKey(name); }
		public static float GetAxis(string name) { return now.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// This is always empty here, unlike Unity, which lists the connected controllers.
		/// </summary>
		public static string[] GetJoystickNames() { return new string[0]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Convert.ToString(message), LogType.Log); }
		public static void LogWarning(object message) { Engine.Log(Convert.ToString(message), LogType.Warning); }
		public static void LogError(object message) { Engine.Log(Convert.ToString(message), LogType.Error); }
		/// <summary>
		/// The body is empty, so nothing is drawn, unlike Unity, which draws the ray in the Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
