// Replacement for the anti-cheat package's obscured types (CodeStage.AntiCheat.ObscuredTypes): the
// values are held plainly, with no encryption, and ObscuredPrefs keeps its own ints in memory.
using System.Collections.Generic;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int value;
		ObscuredInt (int value) { this.value = value; }
		public static implicit operator ObscuredInt (int value) { return new ObscuredInt (value); }
		public static implicit operator int (ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++ (ObscuredInt value) { return new ObscuredInt (value.value + 1); }
		public override string ToString () { return value.ToString (); }
	}

	public struct ObscuredBool
	{
		readonly bool value;
		ObscuredBool (bool value) { this.value = value; }
		public static implicit operator ObscuredBool (bool value) { return new ObscuredBool (value); }
		public static implicit operator bool (ObscuredBool value) { return value.value; }
		public override string ToString () { return value.ToString (); }
	}

	public static class ObscuredPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key) { return values.TryGetValue (key, out var value) ? value : 0; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }
	}
}
