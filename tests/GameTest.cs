using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Static events, PlayerPrefs and the engine's scene are shared: tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh install: empty prefs, the scene built as the start builds it, and
/// what the game prints captured. The scene is unloaded after the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter printed = new StringWriter ();

	protected GameTest ()
	{
		PlayerPrefs.DeleteAll ();
		ObscuredPrefs.DeleteAll ();
		Social.localUser.authenticated = false;
		Social.scores.Clear ();
		Social.achievements.Clear ();
		Console.SetOut (printed);
		Scene.Build ();
		Run ();
	}

	public void Dispose ()
	{
		Engine.Unload ();
		Console.SetOut (console);
	}

	/// <summary>Quits and launches again: the scene is built anew, the prefs are kept.</summary>
	protected static void Relaunch ()
	{
		Commands.Run ("relaunch");
	}

	/// <summary>Runs host commands and returns what was printed since the last call.</summary>
	protected string Run (params string[] lines)
	{
		foreach (var line in lines)
			Commands.Run (line);
		var output = printed.ToString ();
		printed.GetStringBuilder ().Clear ();
		return output;
	}

	protected static T Get<T> () where T : Component { return Scene.Get<T> (); }
	protected static GameObject Find (string name) { return Scene.Find (name); }
	protected static string Text (string name) { return Find (name).GetComponent<Text> ().text; }

	/// <summary>A basket by the live ball, the top trigger then the bottom one, for hoop 1 or 2.</summary>
	protected string Score (int hoop, string net = "hoopTriggerBottom")
	{
		return Run ("ball 0 4 0 -1", "hit P" + hoop + "HoopTrigger1", "hit P" + hoop + "HoopTrigger2 " + net);
	}

	/// <summary>A swish by player 1 from x = 0 into hoop 1.</summary>
	protected string Swish () { return Run ("shoot 1 0 60 10") + Score (1, "hoopTriggerBack"); }

	/// <summary>A basket off the front rim, by the player into the hoop that player faces.</summary>
	protected string Basket (int player = 1)
	{
		return Run ("shoot " + player + " 0 60 10", "hit frontRim" + player) + Score (player);
	}

	/// <summary>A miss: the live ball falls below the rim.</summary>
	protected string Miss () { return Run ("ball 3 2 0 -1"); }
}
