// Stand-in for the Unity engine: Time, Screen, Input, Application, Debug, PlayerPrefs, SystemInfo and friends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 60f;
		/// <summary>
		/// Always one sixtieth of a second, while Unity measures how long the previous frame took.
		/// </summary>
		public static float deltaTime { get { return Step; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 792 by 1136, while Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 792; } }
		public static int height { get { return 1136; } }
	}

	public enum KeyCode { Escape = 27 }

	// a touch screen seen as mouse button 0, and the back key
	public static class Input
	{
		internal static bool touch, wasTouch, back, wasBack;
		internal static Vector3 pointer;
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get { return pointer; } }
		/// <summary>
		/// Only button 0, the touch, ever reads as pressed, while Unity also tracks buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && touch; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touch && !wasTouch; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !touch && wasTouch; }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && !back && wasBack; }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate = 60;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Scene.levelToLoad = name; }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-player-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string temporaryCachePath
		{
			get { string path = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(path); return path; }
		}
		/// <summary>
		/// Only logs the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " "));
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception.GetType().Name + ": " + exception.Message + " " + FirstFrame(exception)); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// Does nothing, while Unity pauses the editor.
		/// </summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		// the innermost frame with a source line, else the innermost one
		static string FirstFrame(Exception e)
		{
			string[] lines = (e.StackTrace ?? "").Split('\n');
			return (lines.FirstOrDefault(l => l.Contains(".cs:line")) ?? lines[0]).Trim();
		}
	}

	// kept in a file under Application.persistentDataPath
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
						prefs[key] = p[0] == "i" ? int.Parse(value) : p[0] == "f" ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
					}
				return prefs;
			}
		}
		internal static void Forget() { prefs = null; }

		public static void Save()
		{
			if (prefs == null) return;
			File.WriteAllLines(FilePath, prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				Uri.EscapeDataString(kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
		}
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Android Device"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public static class Profiler
	{
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalReservedMemory() { return (uint)GC.GetGCMemoryInfo().HeapSizeBytes; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public struct LayerMask
	{
		// the built-in layers, then the project's own in the order they are asked for
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			// An unknown name is added and gets the next index, while Unity returns -1 for a layer
			// that is not defined.
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}
}
