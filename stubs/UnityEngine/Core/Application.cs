// Stands in for the Unity engine: Application, Screen, SystemInfo and their enums (an Android build on this machine).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Taiwanese
	}

	public static class Application
	{
		static string s_PersistentDataPath;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static string version { get { return "1.0.0"; } }

		public static string identifier { get { return "com.game.app"; } }

		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity's fixed per-application folder, the path comes from GAME_DATA_DIR,
				// or else .game-data in the user's home folder, is created if missing, and is
				// cached until Reset.
				if (s_PersistentDataPath == null)
				{
					string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					if (string.IsNullOrEmpty(dir))
						dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
					Directory.CreateDirectory(dir);
					s_PersistentDataPath = dir;
				}
				return s_PersistentDataPath;
			}
		}

		internal static void Reset() { s_PersistentDataPath = null; }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (GameObject go in Engine.AllGameObjects())
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					Engine.CallMagic(mb, "OnApplicationQuit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

		/// <summary>
		/// Always true here, even for a scene not in the build, for which Unity returns false.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(path))
					File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path);
			}
		}
	}
}
