using System;
using UnityEngine;

// The start: registers the scenes, loads Splash, then plays one command a line from standard input.
public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.RegisterAll ();
		Application.LoadLevel ("Splash");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (Console.IsInputRedirected)
				Console.WriteLine ("> " + line);
			if (!Commands.Execute (line))
				return;
		}
		Commands.Execute ("quit");
	}
}
