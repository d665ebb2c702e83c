// Stands in for Unity's engine: PlayerPrefs, kept in one file (env PLAYERPREFS_FILE, else playerprefs.txt in the working folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> int or string; null until first use
		static Dictionary<string, object> values;

		static string FilePath {
			get { return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
		}

		// Read on first use; a line is key TAB type (i or s) TAB value, with \, tab and newline escaped
		static Dictionary<string, object> Values {
			get {
				if (values != null)
					return values;
				values = new Dictionary<string, object> ();
				if (File.Exists (FilePath)) {
					foreach (string line in File.ReadAllLines (FilePath)) {
						string[] parts = line.Split ('\t');
						if (parts.Length != 3)
							continue;
						string value = Unescape (parts [2]);
						values [Unescape (parts [0])] = parts [1] == "i" ? (object)int.Parse (value) : value;
					}
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return Values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static void Save ()
		{
			StringBuilder text = new StringBuilder ();
			foreach (KeyValuePair<string, object> kv in Values)
				text.Append (Escape (kv.Key)).Append ('\t').Append (kv.Value is int ? "i" : "s").Append ('\t').Append (Escape (kv.Value.ToString ())).Append ('\n');
			File.WriteAllText (FilePath, text.ToString ());
		}

		// For tests: forget what is in memory (read again from the file on next use)
		internal static void Forget ()
		{
			values = null;
		}

		static string Escape (string s)
		{
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r");
		}

		static string Unescape (string s)
		{
			StringBuilder b = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] != '\\' || i + 1 == s.Length) {
					b.Append (s [i]);
					continue;
				}
				char c = s [++i];
				b.Append (c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString ();
		}
	}
}
