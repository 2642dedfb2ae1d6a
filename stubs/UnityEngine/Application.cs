// Stand-in for the Unity 4 engine API: Application, PlayerPrefs (kept in PlayerPrefs.txt), Debug, QualitySettings, SystemInfo, Gizmos.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, Android }
	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		// As Unity takes it from the system: the machine's UI language (LC_ALL, LANG...), Russian or else English.
		public static SystemLanguage systemLanguage { get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English; } }
		/// <summary>
		/// Always true here; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void Quit() { Engine.quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only records the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.openedUrls.Add(url); }
	}

	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static PlayerPrefs() { Reset(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }

		// One line a key: name, tab, i or f, tab, value.
		static void Save()
		{
			File.WriteAllLines(FileName, values.Select(p => p.Key + "\t" + (p.Value is int ? "i\t" : "f\t") + ((System.IFormattable)p.Value).ToString("R", CultureInfo.InvariantCulture)));
		}

		internal static void Reset()
		{
			values.Clear();
			if (!File.Exists(FileName)) return;
			foreach (string line in File.ReadAllLines(FileName))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				if (f[1] == "i") values[f[0]] = int.Parse(f[2], CultureInfo.InvariantCulture);
				else values[f[0]] = float.Parse(f[2], CultureInfo.InvariantCulture);
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.AddLog("" + message); }
		public static void LogError(object message) { Engine.AddLog("Error: " + message); }
		/// <summary>
		/// Draws nothing here; Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class QualitySettings
	{
		static int level;
		public static int antiAliasing;
		/// <summary>
		/// Only stores the index; Unity also applies that level's settings.
		/// </summary>
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed here; Unity reports the device's model.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
