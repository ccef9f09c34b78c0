/*
 * Connects game events to Unity's Social API while enabled. Scoreboard's achievement and score
 * events report progress at 100 and post scores, with empty callbacks. All four of UnityAds'
 * leaderboard requests open the same leaderboard screen.
 */
using UnityEngine;

/// <summary>
/// Sign-in, achievements and leaderboards through Social. Signing in stores the "signedin" key
/// that Scoreboard and UnityAds test.
/// </summary>
public class GooglePlayFunctions : MonoBehaviour {

	public delegate void SignIn (string username);
	public static event SignIn signedIn;

	void OnEnable () {
		Scoreboard.unlockAchievement += unlockAchievement;
		Scoreboard.postHighScore += postHighScore;
		UnityAds.showStreak += showLeaderboard;
		UnityAds.showTimed += showLeaderboard;
		UnityAds.showTrickShot += showLeaderboard;
		UnityAds.showKnockout += showLeaderboard;
	}

	void OnDisable () {
		Scoreboard.unlockAchievement -= unlockAchievement;
		Scoreboard.postHighScore -= postHighScore;
		UnityAds.showStreak -= showLeaderboard;
		UnityAds.showTimed -= showLeaderboard;
		UnityAds.showTrickShot -= showLeaderboard;
		UnityAds.showKnockout -= showLeaderboard;
	}

	public void signIn () {
		// A failed sign-in stores nothing and raises no signedIn event.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				PlayerPrefs.SetInt ("signedin", 1);
				signedIn (Social.localUser.userName);
			}
		});
	}

	void unlockAchievement (string achievementID) {
		Social.ReportProgress (achievementID, 100.0, (bool success) => { });
	}

	void postHighScore (int highScore, string leaderboardID) {
		Social.ReportScore (highScore, leaderboardID, (bool success) => { });
	}

	void showLeaderboard () {
		Social.ShowLeaderboardUI ();
	}
}
