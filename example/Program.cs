using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game: builds the scene, then reads host input from standard input (see Commands)
/// and after each command prints what changed on screen: texts, objects shown or hidden. Sounds,
/// net animations, log lines and opened addresses print themselves as they happen.
/// </summary>
public static class Program
{
	static readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool> ();
	static readonly Dictionary<Text, string> texts = new Dictionary<Text, string> ();

	public static void Main ()
	{
		Scene.Build ();
		PrintChanges ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line);
			try {
				Commands.Run (line);
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine ("? " + e.Message);
			}
			PrintChanges ();
		}
	}

	static void PrintChanges ()
	{
		foreach (var gameObject in Engine.Objects) {
			if (shown.TryGetValue (gameObject, out bool was) && was != gameObject.activeSelf)
				Console.WriteLine ((gameObject.activeSelf ? "shown " : "hidden ") + Path (gameObject.transform));
			shown[gameObject] = gameObject.activeSelf;
			var text = gameObject.GetComponent<Text> ();
			if (text == null)
				continue;
			if (texts.TryGetValue (text, out string before) && before != text.text)
				Console.WriteLine ("text " + Path (gameObject.transform) + ": " + text.text.Replace ("\n", " / "));
			texts[text] = text.text;
		}
	}

	static string Path (Transform transform)
	{
		return transform.parent == null ? transform.name : Path (transform.parent) + "/" + transform.name;
	}
}
