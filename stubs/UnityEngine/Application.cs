// Stand-in for the game engine's Application, Screen, Time and Debug: scene loading, the phone's
// language (from this machine's culture), its data folder, links it would open, and the log.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer,
		OSXPlayer
	}

	public enum SystemLanguage
	{
		English,
		Ukrainian,
		Russian,
		Polish,
		Spanish,
		Portuguese
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isShowingSplashScreen { get { return false; } }

		/// <summary>The app's own data folder: PERSISTENT_DATA_PATH, else one under the user's local data.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "connectgame");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "uk": return SystemLanguage.Ukrainian;
				case "ru": return SystemLanguage.Russian;
				case "pl": return SystemLanguage.Polish;
				case "es": return SystemLanguage.Spanish;
				case "pt": return SystemLanguage.Portuguese;
				default: return SystemLanguage.English;
				}
			}
		}

		/// <summary>Loads the scene at the end of this frame; a scene the build lacks is reported.</summary>
		public static void LoadLevel (string name)
		{
			if (!Player.RequestLoad (name))
				Debug.Log ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("[open] " + url);
		}
	}

	public static class Screen
	{
		public static float dpi { get { return 320f; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}
}
