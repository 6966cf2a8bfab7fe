// Stand-in for the Unity engine (UnityEngine): time, input, screen, camera, application, logging,
// PlayerPrefs kept in a file, Resources read from beside the build, scenes, Social and AndroidJavaClass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>0 stops deltaTime, time, waits and Invokes.</summary>
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// This is fixed at Unity's default of 0.02 and cannot be set, while Unity lets it be
		/// changed.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static KeyCode keyUp;
		internal static bool mouseDown, mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is ever reported, so the right and middle buttons always read false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && keyUp == key; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1080 by 1920 in this stub, while Unity reports the real window
		/// size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public class Camera : Behaviour
	{
		const float PixelsPerUnit = 400;
		public Color backgroundColor;

		/// <summary>The active camera named "Main Camera".</summary>
		public static Camera main { get { return Engine.Active<Camera>().Find(c => c.name == "Main Camera"); } }

		/// <summary>A plain mapping: the screen's centre lies on the camera, z is the distance along its forward.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x * PixelsPerUnit + Screen.width / 2f, l.y * PixelsPerUnit + Screen.height / 2f, l.z);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float planeDistance = 100;
	}

	public enum SystemLanguage { Arabic, Chinese, Dutch, English, French, German, Greek, Hebrew, Indonesian, Italian, Japanese, Korean, Polish, Portuguese, Romanian, Russian, Spanish, Swedish, Turkish, Vietnamese, Unknown }

	public static class Application
	{
		static string dataPath = "save";

		/// <summary>Where PlayerPrefs keep their file; the host sets it.</summary>
		public static string persistentDataPath
		{
			get { return dataPath; }
			set { dataPath = value; PlayerPrefs.Reload(); }
		}

		/// <summary>From the machine's culture, else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string name = CultureInfo.CurrentUICulture.Name == "" ? "" : new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.English;
			}
		}

		/// <summary>
		/// The address is only logged and no browser is opened.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }

		public static void Quit()
		{
			// This logs the call and raises a flag for the host, while Unity ends the player.
			Debug.Log("Application quit");
			Engine.HasQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, so a restart remembers them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { values = null; }

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] kv = line.Split(' ');
					values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
				}
			return values;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(kv.Value));
			// The whole file is rewritten on every Set, while Unity writes PlayerPrefs to disk
			// when the application quits or when Save is called.
			File.WriteAllLines(FilePath, lines);
		}

		// Ints are kept as "i" and the digits, strings as "s" and the text.
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values().TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1)) : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static string GetString(string key, string defaultValue = "")
		{
			return Values().TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public static class Resources
	{
		/// <summary>A text file under Resources/ beside the build, or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string extension in new[] { ".csv", ".txt" })
				if (File.Exists(file + extension)) return new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(path) };
			return null;
		}
	}

	/// <summary>Answered by the active platform, which the Play Games stand-in installs.</summary>
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}

	/// <summary>Answered by the stand-in whose full type name is the Java class's name.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null) throw new Exception("AndroidJavaClass not found: " + className);
		}

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }
		object Call(string methodName, object[] args) { return type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args); }
		// No Java handle stands behind the stand-in, so there is nothing to free.
		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

		/// <summary>The scene is swapped at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }

		internal static void Loaded(int buildIndex)
		{
			if (sceneLoaded == null) return;
			foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try { handler(new Scene { buildIndex = buildIndex }, LoadSceneMode.Single); }
				catch (Exception e) { Debug.LogError("sceneLoaded: " + e); }
			}
		}
	}
}
