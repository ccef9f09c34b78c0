using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game: builds the scene, then reads host input from standard input (see Commands)
/// and after each command prints what changed on screen: texts, objects shown or hidden. Sounds,
/// net animations, log lines and opened addresses print themselves as they happen. After a
/// relaunch, what the new launch shows is compared with the first launch, so what was kept shows.
/// </summary>
public static class Program
{
	static readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool> ();
	static readonly Dictionary<Text, string> texts = new Dictionary<Text, string> ();
	static readonly List<(bool shown, string text)> firstLaunch = new List<(bool, string)> ();

	public static void Main ()
	{
		Scene.Build ();
		PrintChanges ();
		foreach (var gameObject in Engine.Objects)
			firstLaunch.Add ((gameObject.activeSelf, gameObject.GetComponent<Text> ()?.text));
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line);
			try {
				Commands.Run (line);
				if (line == "relaunch")
					FromFirstLaunch ();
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

	/// <summary>The new scene's objects are built in the same order as the first launch's.</summary>
	static void FromFirstLaunch ()
	{
		shown.Clear ();
		texts.Clear ();
		for (int i = 0; i < firstLaunch.Count; i++) {
			var gameObject = Engine.Objects[i];
			shown[gameObject] = firstLaunch[i].shown;
			if (gameObject.GetComponent<Text> () != null)
				texts[gameObject.GetComponent<Text> ()] = firstLaunch[i].text;
		}
	}

	static string Path (Transform transform)
	{
		return transform.parent == null ? transform.name : Path (transform.parent) + "/" + transform.name;
	}
}
