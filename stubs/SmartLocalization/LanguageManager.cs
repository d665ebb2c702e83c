// Stands in for the SmartLocalization plug-in's LanguageManager: the game's strings from Resources/Localization/<code>.txt
// (Key=Text a line) and the localized image prefabs (blank placeholders: the art is missing).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization
{
	public class LanguageManager
	{
		public static LanguageManager Instance = new LanguageManager ();

		Dictionary<string, string> texts = new Dictionary<string, string> ();

		LanguageManager ()
		{
			ChangeLanguage ("en");
		}

		// Reads the code's file; an empty or unknown code reads English
		public void ChangeLanguage (string code)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", "Localization");
			string file = Path.Combine (folder, (code ?? "") + ".txt");
			if (string.IsNullOrEmpty (code) || !File.Exists (file))
				file = Path.Combine (folder, "en.txt");
			texts.Clear ();
			foreach (string line in File.ReadAllLines (file)) {
				int eq = line.IndexOf ('=');
				if (eq > 0)
					texts [line.Substring (0, eq).Trim ()] = line.Substring (eq + 1);
			}
		}

		// The text for the key; null when the language has none
		public string GetTextValue (string key)
		{
			string text;
			return texts.TryGetValue (key, out text) ? text : null;
		}

		// A blank UI prefab named after the key, with an Image and a Button (not in the scene; Instantiate copies it)
		public GameObject GetPrefab (string key)
		{
			GameObject go = Resources.MakePrefab (new GameObject (key));
			go.AddComponent<Image> ();
			go.AddComponent<Button> ();
			return go;
		}
	}
}
