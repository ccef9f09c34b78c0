// Stand-in for the sign-in and leaderboards service (the platform's games service behind Social):
// not the service. The local user signs in at once; once signed in, reported scores and achievements
// are kept here, printed as they come, and ShowLeaderboardUI prints the scores again. Before, they are
// refused (the callback answers false) and nothing is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser ();
		public static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>> ();
		public static readonly List<string> achievements = new List<string> ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			if (!localUser.authenticated) {
				Debug.Log ("score " + score + " to " + board + " refused: not signed in");
				callback (false);
				return;
			}
			scores.Add (new KeyValuePair<string, long> (board, score));
			Debug.Log ("score " + score + " posted to " + board);
			callback (true);
		}

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (!localUser.authenticated) {
				Debug.Log ("achievement " + achievementID + " refused: not signed in");
				callback (false);
				return;
			}
			if (progress >= 100.0 && !achievements.Contains (achievementID)) {
				achievements.Add (achievementID);
				Debug.Log ("achievement " + achievementID + " unlocked");
			}
			callback (true);
		}

		public static void ShowLeaderboardUI ()
		{
			Debug.Log ("leaderboards:");
			foreach (var score in scores)
				Debug.Log ("  " + score.Key + " " + score.Value);
		}
	}

	public class LocalUser
	{
		public string userName = "Player";
		public bool authenticated;

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			callback (true);
		}
	}
}
