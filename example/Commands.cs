using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Host input, one command a line, doing the engine's part: taps on buttons, a player's drag and
/// release, and the physics of the live ball (the ball shot last).
///   click &lt;Class&gt; &lt;method&gt; [arg]    a button; arg is a number, a word or an object's name; for a
///                                   method without a parameter, the name of the object clicked
///   relaunch                         the game is quit and launched again, its prefs kept
///   shoot &lt;player&gt; &lt;x&gt; &lt;angle&gt; &lt;power&gt; the player dragged to x and released
///   ball &lt;x&gt; &lt;y&gt; &lt;vx&gt; &lt;vy&gt;          the live ball moved, for one frame
///   hit &lt;tag&gt; [name] [speed]        the live ball touched something: a hoop trigger, or else a collision
///   wait &lt;seconds&gt;                  time passes
/// </summary>
public static class Commands
{
	const float frame = 1f / 60f;
	static readonly HashSet<GameObject> ballsInPlay = new HashSet<GameObject> ();
	static GameObject liveBall;

	internal static void Reset ()
	{
		ballsInPlay.Clear ();
		liveBall = null;
	}

	public static void Run (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "click":
			Click (words[1], words[2], words.Length > 3 ? words[3] : null);
			break;
		case "relaunch":
			Engine.Unload ();
			Scene.Build ();
			break;
		case "shoot":
			Shoot (int.Parse (words[1]), Number (words[2]), Number (words[3]), Number (words[4]));
			break;
		case "ball":
			Ball (Number (words[1]), Number (words[2]), Number (words[3]), Number (words[4]));
			break;
		case "hit":
			Hit (words[1], words.Length > 2 ? words[2] : words[1], words.Length > 3 ? Number (words[3]) : 0f);
			break;
		case "wait":
			for (float left = Number (words[1]); left > 0.0001f; left -= 0.05f) {
				Engine.Frame (Math.Min (left, 0.05f));
				Track (true);
			}
			break;
		default:
			throw new ArgumentException ("unknown command " + words[0]);
		}
		Track (false);
	}

	/// <summary>
	/// A ball newly in play becomes the live ball; one shot while time passes (by the AI) is announced.
	/// </summary>
	static void Track (bool announce)
	{
		foreach (var ball in Scene.Get<Basketballs> ().basketballs) {
			if (ball.activeSelf && !ballsInPlay.Contains (ball)) {
				liveBall = ball;
				if (announce)
					Console.WriteLine ("player " + ball.GetComponent<Basketball> ().player + " shoots");
			}
			if (ball.activeSelf)
				ballsInPlay.Add (ball);
			else
				ballsInPlay.Remove (ball);
		}
	}

	static float Number (string word)
	{
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void Click (string typeName, string methodName, string argument)
	{
		var type = typeof (GameManager).Assembly.GetType (typeName) ?? throw new ArgumentException ("no class " + typeName);
		var method = type.GetMethod (methodName) ?? throw new ArgumentException ("no button " + typeName + "." + methodName);
		var parameters = method.GetParameters ();
		string objectName = parameters.Length == 0 ? argument : null;
		var target = Engine.Objects.Where (o => o.activeInHierarchy && (objectName == null || o.name == objectName)).Select (o => o.GetComponent (type)).FirstOrDefault (c => c != null)
			?? throw new ArgumentException ("no " + typeName + " " + objectName + " on screen");
		object[] arguments = null;
		if (parameters.Length == 1) {
			var parameter = parameters[0].ParameterType;
			if (typeof (Component).IsAssignableFrom (parameter))
				arguments = new object[] { Scene.Find (argument)?.GetComponent (parameter) ?? throw new ArgumentException ("no " + parameter.Name + " named " + argument) };
			else
				arguments = new[] { Convert.ChangeType (argument, parameter, CultureInfo.InvariantCulture) };
		}
		method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
	}

	static void Shoot (int number, float x, float angle, float power)
	{
		var shooter = Engine.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Player> ()).FirstOrDefault (p => p != null && p.player == number)
			?? throw new ArgumentException ("player " + number + " is not on the court");
		shooter.transform.position = new Vector3 (x, shooter.transform.position.y);
		shooter.shoot (angle, power);
	}

	/// <summary>Physics moves nothing while the game's time is stopped (paused).</summary>
	static GameObject LiveBall ()
	{
		if (Time.timeScale == 0f)
			throw new ArgumentException ("time is stopped: the ball does not move while the game is paused");
		return liveBall ?? throw new ArgumentException ("no ball has been shot");
	}

	static void Ball (float x, float y, float vx, float vy)
	{
		var ball = LiveBall ();
		ball.transform.position = new Vector3 (x, y);
		ball.GetComponent<Rigidbody2D> ().velocity = new Vector2 (vx, vy);
		Engine.Frame (frame);
	}

	static void Hit (string tag, string name, float speed)
	{
		var ball = LiveBall ();
		var contact = new GameObject (name) { tag = tag };
		if (tag.Contains ("HoopTrigger"))
			Engine.Send (ball, "OnTriggerEnter2D", contact.AddComponent<Collider2D> ());
		else
			Engine.Send (ball, "OnCollisionEnter2D", new Collision2D (contact, new Vector2 (0f, speed)));
	}
}
