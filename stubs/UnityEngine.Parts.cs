// Stand-in for the Unity engine's values, services and built-in components that the game's scripts
// call: not the engine. Nothing is drawn or simulated; sounds, animations, log lines and opened
// addresses are printed, one line each, so that the host shows them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public override string ToString () { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this (x, y, 0f) { }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y); }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1f) { }
		public static Color red { get { return new Color (1f, 0f, 0f); } }
		public static Color yellow { get { return new Color (1f, 0.92156863f, 0.015686275f); } }
		public static bool operator == (Color a, Color b) { return a.Equals (b); }
		public static bool operator != (Color a, Color b) { return !a.Equals (b); }
		public bool Equals (Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
		public override bool Equals (object other) { return other is Color color && Equals (color); }
		public override int GetHashCode () { return HashCode.Combine (r, g, b, a); }
		public override string ToString () { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	/// <summary>Bytes 0–255 per channel; compares through Color.</summary>
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static bool operator == (Color32 a, Color32 b) { return (Color)a == (Color)b; }
		public static bool operator != (Color32 a, Color32 b) { return (Color)a != (Color)b; }
		public override bool Equals (object other) { return other is Color32 color && this == color; }
		public override int GetHashCode () { return ((Color)this).GetHashCode (); }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Abs (float value) { return Math.Abs (value); }
		public static float Sin (float radians) { return (float)Math.Sin (radians); }
		public static float Cos (float radians) { return (float)Math.Cos (radians); }
		public static int CeilToInt (float value) { return (int)Math.Ceiling (value); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		/// <summary>A value from min to max.</summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
		/// <summary>min inclusive, max exclusive, as the engine's int version.</summary>
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	/// <summary>Kept in memory for the run; DeleteAll empties it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }
		public static int GetInt (string key) { return values.TryGetValue (key, out var value) && value is int i ? i : 0; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static float GetFloat (string key) { return values.TryGetValue (key, out var value) && value is float f ? f : 0f; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static string GetString (string key) { return values.TryGetValue (key, out var value) && value is string s ? s : ""; }
		public static void SetString (string key, string value) { values[key] = value; }
	}

	public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// <summary>The device the game runs on; an Android phone unless the host says otherwise.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
	}

	/// <summary>Art is not loaded: a sprite is a named placeholder.</summary>
	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color (1f, 1f, 1f, 1f);
		public string sortingLayerName = "basketball";
	}

	/// <summary>
	/// Plays nothing: Play prints the source's name. A source counts as playing for its clip's
	/// length, or until stopped when it loops.
	/// </summary>
	public class AudioSource : Component
	{
		public float volume = 1f;
		public bool loop;
		public float length = 1f;
		bool playing;
		float endTime;

		public bool isPlaying { get { return playing && (loop || Time.time < endTime); } }

		public void Play ()
		{
			Console.WriteLine ("play " + name);
			playing = true;
			endTime = Time.time + length;
		}

		public void Stop () { playing = false; }
	}

	public class Animator : Component
	{
		public void SetTrigger (string trigger) { Console.WriteLine ("animate " + name + " " + trigger); }
	}

	public class ParticleSystem : Component
	{
		bool emitting = true;

		public EmissionModule emission { get { return new EmissionModule (this); } }

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule (ParticleSystem system) { this.system = system; }
			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collision2D (GameObject gameObject, Vector2 relativeVelocity)
		{
			this.gameObject = gameObject;
			this.relativeVelocity = relativeVelocity;
		}
		public GameObject gameObject { get; }
		public Vector2 relativeVelocity { get; }
	}

	/// <summary>An orthographic camera: the view is 2·orthographicSize high and aspect times as wide.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		public static Camera main
		{
			get
			{
				var camera = GameObject.FindWithTag ("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera> ();
			}
		}

		public Vector3 WorldToViewportPoint (Vector3 point)
		{
			var centre = transform.position;
			return new Vector3 ((point.x - centre.x) / (2f * orthographicSize * aspect) + 0.5f, (point.y - centre.y) / (2f * orthographicSize) + 0.5f, point.z - centre.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 point)
		{
			var centre = transform.position;
			return new Vector3 (centre.x + (point.x - 0.5f) * 2f * orthographicSize * aspect, centre.y + (point.y - 0.5f) * 2f * orthographicSize, centre.z + point.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 48;
	}

	public class Image : Behaviour
	{
		public Color color = new Color (1f, 1f, 1f, 1f);
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Turns taps into button calls; here the host does that.</summary>
	public class EventSystem : Behaviour { }
}
