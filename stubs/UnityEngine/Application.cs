// Stands in for Unity's engine: Application (scene loading, links, language, quit), Debug, Screen, SystemInfo, UnityException.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		Spanish
	}

	public static class Application
	{
		// The name of the last scene loaded (not additively)
		public static string loadedLevelName { get; internal set; } = "";

		// Inside a frame the load happens at the end of the frame, outside at once
		public static void LoadLevel (string name)
		{
			Scene.RequestLoad (name, false);
		}

		public static void LoadLevelAsync (string name)
		{
			Scene.RequestLoad (name, false);
		}

		public static void LoadLevelAdditive (string name)
		{
			Scene.RequestLoad (name, true);
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("[OpenURL] " + url);
		}

		// Spanish on a Spanish system, else English
		public static SystemLanguage systemLanguage {
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es" ? SystemLanguage.Spanish : SystemLanguage.English; }
		}

		// Saves PlayerPrefs; the caller ends the program
		public static void Quit ()
		{
			PlayerPrefs.Save ();
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message ?? "Null");
		}

		public static void LogWarning (object message)
		{
			Console.WriteLine ("[Warning] " + message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("[Error] " + message);
		}

		public static void LogException (Exception exception)
		{
			Console.WriteLine ("[Exception] " + exception.GetType ().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		// Stable for the machine: a hash of the machine id (or the machine and user names)
		public static string deviceUniqueIdentifier {
			get {
				string id = File.Exists ("/etc/machine-id") ? File.ReadAllText ("/etc/machine-id").Trim () : Environment.MachineName + "/" + Environment.UserName;
				return Convert.ToHexString (MD5.HashData (Encoding.UTF8.GetBytes (id))).ToLowerInvariant ();
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException (string message) : base (message)
		{
		}
	}
}
