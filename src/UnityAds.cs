/*
 * Drives one multipurpose button on the game-over screen that can offer, in priority order, a
 * rewarded video ad, sharing a replay, leaderboards, community replays or rating the game. When
 * Menu.GameOver fires, showBanner calls calculateTime to set offer flags from stored timestamps
 * and random draws, then labels the button; adButtonPressed acts on the same flags through
 * ButtonAction. Rewards are paid by raising the static AddCredit and AddXP events. The flags
 * persist across game-overs until resetAd clears them on quit, on reset, or on card unlock after
 * an ad was watched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
	public GameManager gameManager;

	public GameObject watchAdButton;
	public Text watchAdText;

	//reward outcome
	public delegate void Reward (int amount);
	public static event Reward AddCredit;
	public static event Reward AddXP;

	//share replay
	public delegate void AdEvent ();
	public static event AdEvent shareReplay;
	public static event AdEvent AdWatched;
	public static event AdEvent openEveryplay;

	//everyplay
	public delegate bool AdRequest ();
	/// <summary>
	/// For a multicast event that returns bool, the caller gets the return value of the last
	/// subscriber.
	/// </summary>
	public static event AdRequest isReplayReady;
	public static event AdRequest isEveryplaySupported;

	//open leaderboards
	public delegate void Leaderboard ();
	public static event Leaderboard showStreak;
	public static event Leaderboard showTimed;
	public static event Leaderboard showTrickShot;
	public static event Leaderboard showKnockout;


	/// <summary>
	/// Set when a rewarded ad finishes. While it is true, the button opens the card shop instead of
	/// starting another action.
	/// </summary>
	private bool adWatched;

	private bool rewardCredit;
	/// <summary>
	/// Minimum number of hours between credit rewards, checked against the time stored under
	/// "creditRewarded".
	/// </summary>
	private int creditWaitTime = 1;
	private bool doubleXP;
	private bool rewardXP;
	/// <summary>
	/// Minimum number of minutes after the last finished ad before XP is offered again.
	/// </summary>
	private int adWaitTime = 5;

	private bool askToShare;
	private bool rewardShare;
	private bool visitEveryplay;
	private bool viewHighScores;

	private bool askToRate;

	private bool newHighScore;
	private bool uploadStarted;
	/// <summary>
	/// Set by showBanner and cleared by resetAd; everyplayClosed uses it to decide whether to
	/// restore the game-over menus.
	/// </summary>
	private bool gameOver;

	private System.DateTime rewardTime;
	private System.DateTime currentTime;


	/// <summary>
	/// The last XP amount reported by Scoreboard, doubled for the double XP reward.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt gainedXP = 0;


	void OnEnable()
	{
		Menu.GameOver += showBanner;
		GameManager.QuitGame += resetAd;
		GameManager.ResetGame += resetAd;
		GameManager.UnlockCards += resetAdIfWatched;
		Scoreboard.AddXP += xpGained;
		Scoreboard.NewHighScore += setHighScore;
		Everyplay.UploadDidStart += UploadStarted;
		Everyplay.WasClosed += everyplayClosed;
	}

	void OnDisable()
	{
		Menu.GameOver -= showBanner;
		GameManager.QuitGame -= resetAd;
		GameManager.ResetGame -= resetAd;
		GameManager.UnlockCards -= resetAdIfWatched;
		Scoreboard.AddXP -= xpGained;
		Scoreboard.NewHighScore -= setHighScore;
		Everyplay.UploadDidStart -= UploadStarted;
		Everyplay.WasClosed -= everyplayClosed;
	}

	void Start()
	{
		watchAdButton.SetActive (false);
	}

	public void adButtonPressed()
	{
		// After a watched ad, the press opens the card shop through unlockCards and clears all
		// offer state. Otherwise it runs whichever offer is active.
		if (!adWatched)
			ButtonAction ();
		else
		{
			gameManager.unlockCards ();
			resetAd ();
		}
	}

	private void ButtonAction()
	{
		// The button hides first; showBanner or adComplete shows it again with new text.
		watchAdButton.SetActive (false);

		if (Advertisement.IsReady ("rewardedVideo"))
		{
			// Reward offers take precedence over the share, leaderboard, Everyplay and rating
			// offers, in the same order showBanner uses.
			if (rewardCredit || doubleXP || rewardXP)
			{
				if (!rewardCredit)	//guaranteed reward for earning credit, so don't deactivate next menu
				{
					// When XP is the reward, the menus hide during the ad, and HandleShowResult
					// restores them if the ad is skipped or fails.
					gameManager.menu.gameOverScreen.SetActive (false);
					gameManager.menu.nextCredit.SetActive (false);
				}

				//show rewarded video ad
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show ("rewardedVideo", options);
			}

			else if (askToShare)
			{
				// After a share, the offer moves on to browsing Everyplay replays until resetAd
				// runs.
				askToShare = false;
				viewHighScores = false;
				visitEveryplay = true;

				// The menus hide only for a rewarded share; everyplayClosed later decides whether
				// they come back.
				if (rewardShare)
				{
					gameManager.menu.gameOverScreen.SetActive (false);
					gameManager.menu.nextCredit.SetActive (false);
				}

				shareReplay ();
			}

			else if (viewHighScores)
			{
				// Only the four scored modes open a leaderboard; in any other mode this branch
				// does nothing.
				if (gameManager.gameMode == GameManager.GameMode.streak)
					showStreak ();
				else if (gameManager.gameMode == GameManager.GameMode.timed)
					showTimed ();
				else if (gameManager.gameMode == GameManager.GameMode.trickshot)
					showTrickShot ();
				else if (gameManager.gameMode == GameManager.GameMode.knockout)
					showKnockout ();
			}

			else if (visitEveryplay)
			{
				// Clearing uploadStarted makes closing Everyplay after browsing take the gameOver
				// branch in everyplayClosed.
				uploadStarted = false;
				openEveryplay ();
			}

			else if (askToRate)
			{
				Application.OpenURL ("market://details?id=com.torvotro.hardwoodrivals&hl=en");
				PlayerPrefs.SetInt ("gamerated", 1);
			}
		}

		else if (askToShare)
		{
			if (rewardShare)
			{
				gameManager.menu.gameOverScreen.SetActive (false);
				gameManager.menu.nextCredit.SetActive (false);
			}

			shareReplay ();
		}

		else if (visitEveryplay)
		{
			uploadStarted = false;
			openEveryplay ();
		}

		else if (askToRate)
		{
			Application.OpenURL ("market://details?id=com.torvotro.hardwoodrivals&hl=en");
			PlayerPrefs.SetInt ("gamerated", 1);
		}
	}

	void HandleShowResult (ShowResult result)
	{
		// Only a finished ad grants a reward; a skipped or failed ad just brings back the hidden
		// game-over menus.
		switch (result)
		{
			case ShowResult.Finished:
				{
					adComplete();
					break;
				}
			case ShowResult.Skipped:
				{
					gameManager.menu.gameOverScreen.SetActive (true);
					gameManager.menu.nextCredit.SetActive (true);
					break;
				}
			case ShowResult.Failed:
				{
					gameManager.menu.gameOverScreen.SetActive (true);
					gameManager.menu.nextCredit.SetActive (true);
					break;
				}
		}
	}

	public void ShowDefaultAd()
	{
		// Plays the default placement, and does nothing if no ad is ready.
		if (Advertisement.IsReady ())
			Advertisement.Show ();
	}

	private void showBanner()
	{
		gameOver = true;

		if (Advertisement.IsReady ("rewardedVideo"))
		{
			// calculateTime only ever sets flags to true, so offers chosen at an earlier game-over
			// remain until resetAd.
			calculateTime ();

			// The first matching flag decides the text, in this order: credit, double XP, fixed
			// XP, share, leaderboards, Everyplay, rating.
			if (!adWatched && !uploadStarted)
			{
				if (rewardCredit)
				{
					watchAdButton.SetActive (true);
					watchAdText.text = "WATCH  AD  FOR  1  CREDIT";
				}
				else if (doubleXP)
				{
					watchAdButton.SetActive (true);
					watchAdText.text = "WATCH  AD  FOR  DOUBLE  XP";
				}
				else if (rewardXP)
				{
					// The amount is 25 instead of 15 when this stored flag equals 1; adComplete
					// and everyplayClosed use the same check.
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball") == 1)
					{
						watchAdButton.SetActive (true);
						watchAdText.text = "WATCH  AD  FOR  25  XP";
					}
					else
					{
						watchAdButton.SetActive (true);
						watchAdText.text = "WATCH  AD  FOR  15  XP";
					}
				}
				else if (askToShare)
				{
					// With no replay ready but the player signed in, clearing askToShare turns
					// this into a leaderboard offer, and a press falls through to the next flag in
					// ButtonAction.
					if (isReplayReady ())
					{
						watchAdButton.SetActive (true);
						
						if (newHighScore)
						{
							if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball") == 1)
								watchAdText.text = "SHARE  YOUR  HIGH  SCORE  FOR  25  XP!";
							else
								watchAdText.text = "SHARE  YOUR  HIGH  SCORE  FOR  15  XP!";
							
							// rewardShare marks that the share pays XP when Everyplay closes after
							// an upload.
							rewardShare = true;
						}
						else
							watchAdText.text = "SHARE  YOUR  REPLAY!";
					}
					
					else if (PlayerPrefs.HasKey ("signedin"))
					{
						watchAdButton.SetActive (true);
						watchAdText.text = "VIEW  YOUR  RANKING  ON  THE  LEADERBOARDS!";

						askToShare = false;
					}
				}

				else if (viewHighScores)
				{
					if (PlayerPrefs.HasKey ("signedin"))
					{
						watchAdButton.SetActive (true);
						watchAdText.text = "VIEW  YOUR  RANKING  ON  THE  LEADERBOARDS!";
					}
				}

				else if (visitEveryplay)
				{
					if (isEveryplaySupported ())
					{
						watchAdButton.SetActive (true);

						if (rewardShare)
						{
							watchAdText.text = "REPLAY  SHARED!  VIEW  MORE  REPLAYS  FROM  THE  COMMUNITY!";

							askToShare = false;
							viewHighScores = false;
							visitEveryplay = true;
						}
						else
							watchAdText.text = "VIEW  REPLAYS  FROM  THE  EVERYPLAY  COMMUNITY";
					}
				}

				else if (askToRate)
				{
					watchAdButton.SetActive (true);
					watchAdText.text = "WOULD  YOU  LIKE  TO  RATE  THE  GAME?";
				}
			}

			else if (adWatched && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("creditAmount") > 0)
			{
				AdWatched ();

				watchAdButton.SetActive (true);

				// For example, a gainedXP of 12 shows 24 XP, the same amount adComplete passed to
				// AddXP.
				if (doubleXP)
					watchAdText.text = "YOU EARNED " + (int)gainedXP * 2 + "  XP!  TAP  TO  VISIT  THE  CARD  SHOP";
				else if (rewardXP)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball") == 1)
						watchAdText.text = "YOU  EARNED  25  XP!  TAP  TO  VISIT  THE  CARD  SHOP";
					else
						watchAdText.text = "YOU  EARNED  15  XP!  TAP  TO  VISIT  THE  CARD  SHOP";
				}
			}

			else if (uploadStarted)
			{
				// A reported upload replaces every reward offer with the Everyplay community
				// offer.
				watchAdButton.SetActive (true);
				watchAdText.text = "REPLAY  SHARED!  VIEW  MORE  REPLAYS  FROM  THE  COMMUNITY!";

				rewardCredit = false;
				doubleXP = false;
				rewardXP = false;

				askToShare = false;
				viewHighScores = false;
				visitEveryplay = true;
			}
		}

		//show leaderboards/everyplay/rating if no ad is available
		else if (askToShare)
		{
			if (isReplayReady ())
			{
				watchAdButton.SetActive (true);

				if (newHighScore)
				{
					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball") == 1)
						watchAdText.text = "SHARE  YOUR  HIGH  SCORE  FOR  25  XP!";
					else
						watchAdText.text = "SHARE  YOUR  HIGH  SCORE  FOR  15  XP!";

					rewardShare = true;
				}
				else
					watchAdText.text = "SHARE  YOUR  REPLAY!";
			}

			else if (PlayerPrefs.HasKey ("signedin"))
			{
				watchAdButton.SetActive (true);
				watchAdText.text = "VIEW  YOUR  RANKING  ON  THE  LEADERBOARDS!";

				askToShare = false;
			}
		}

		else if (viewHighScores)
		{
			if (PlayerPrefs.HasKey ("signedin"))
			{
				watchAdButton.SetActive (true);
				watchAdText.text = "VIEW  YOUR  RANKING  ON  THE  LEADERBOARDS!";
			}
		}

		else if (visitEveryplay)
		{
			if (isEveryplaySupported ())
			{
				watchAdButton.SetActive (true);

				if (rewardShare)
					watchAdText.text = "REPLAY  SHARED!  VIEW  MORE  REPLAYS  FROM  THE  COMMUNITY!";
				else
					watchAdText.text = "VIEW  REPLAYS  FROM  THE  EVERYPLAY  COMMUNITY";
			}
		}

		else if (askToRate)
		{
			watchAdButton.SetActive (true);
			watchAdText.text = "WOULD  YOU  LIKE  TO  RATE  THE  GAME?";
		}
	}

	private void adComplete()
	{
		// Runs only for a finished ad. Credit outranks XP, and its time is stored as a binary
		// DateTime string for the hourly check in calculateTime. Every finished ad also writes the
		// "adShown" time, which starts the adWaitTime window.
		adWatched = true;
		if (rewardCredit)
		{
			watchAdButton.SetActive (true);
			watchAdText.text = "YOU  EARNED  1  CREDIT!  TAP  TO  VISIT  THE  CARD  SHOP";

			PlayerPrefs.SetString ("creditRewarded", System.DateTime.Now.ToBinary ().ToString ());

			AddCredit (1);
		}
		else if (doubleXP)
			AddXP ((int)gainedXP * 2);
		else if (rewardXP)
		{
			if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball") == 1)
				AddXP (25);
			else
				AddXP (15);
		}

		PlayerPrefs.SetString ("adShown", System.DateTime.Now.ToBinary ().ToString ());
	}

	private void UploadStarted(int videoID)
	{
		// Only the fact that an upload began is recorded; the video id is not stored.
		uploadStarted = true;
	}

	private void everyplayClosed()
	{
		// After an upload in a mode other than horse or tutorial, a rewarded share pays 25 or 15
		// XP and keeps the menus hidden. An unrewarded share instead switches the button to the
		// Everyplay offer and shows the menus again. In horse or tutorial mode after an upload,
		// nothing changes.
		if (uploadStarted)
		{
			if (gameManager.gameMode != GameManager.GameMode.horse && gameManager.gameMode != GameManager.GameMode.tutorial)
			{
				if (rewardShare)
				{
					askToShare = false;
					viewHighScores = false;
					visitEveryplay = true;

					watchAdText.text = "REPLAY  SHARED!  VIEW  MORE  REPLAYS  FROM  THE  COMMUNITY!";

					gameManager.menu.gameOverScreen.SetActive (false);
					gameManager.menu.nextCredit.SetActive (false);

					if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball") == 1)
						AddXP (25);
					else
						AddXP (15);
				}
				else
				{
					watchAdButton.SetActive (true);
					watchAdText.text = "REPLAY  SHARED!  VIEW  MORE  REPLAYS  FROM  THE  COMMUNITY!";

					rewardCredit = false;
					doubleXP = false;
					rewardXP = false;

					askToShare = false;
					viewHighScores = false;
					visitEveryplay = true;

					gameManager.menu.gameOverScreen.SetActive (true);
					gameManager.menu.nextCredit.SetActive (true);
				}
			}
		}
		else if (gameOver)	//restore game over screen if game is over
		{
			gameManager.menu.gameOverScreen.SetActive (true);
			gameManager.menu.nextCredit.SetActive (true);
		}
	}

	private void resetAd()
	{
		// Returns every flag and gainedXP to its starting state, so the next game-over builds its
		// offer from nothing.
		watchAdButton.SetActive (false);

		adWatched = false;
		rewardCredit = false;
		doubleXP = false;
		rewardXP = false;
		askToShare = false;
		rewardShare = false;
		visitEveryplay = false;
		viewHighScores = false;
		askToRate = false;
		newHighScore = false;
		uploadStarted = false;
		gameOver = false;
		gainedXP = 0;
	}

	private void resetAdIfWatched()
	{
		// On card unlock, offers are cleared only after a watched ad; otherwise the pending offers
		// stay.
		if (adWatched)
			resetAd ();
	}

	private void calculateTime()
	{
		// With no "adShown" time, XP is offered outright. If more than adWaitTime minutes (5) have
		// passed, XP is offered. Within the wait, a one-in-six draw or a new high score offers
		// sharing; failing that, another one-in-six draw offers leaderboards; failing that, a
		// one-in-eleven draw offers rating if the game has not been rated yet.
		currentTime = System.DateTime.Now;

		if (PlayerPrefs.HasKey ("adShown"))
		{
			rewardTime = System.DateTime.FromBinary (System.Convert.ToInt64 (PlayerPrefs.GetString ("adShown")));

			if (currentTime.Subtract (rewardTime).TotalMinutes > adWaitTime)
			{
				// For a gainedXP of 6 to 24, Random.Range(0, 3) returns 0, 1 or 2: 0 or 1 gives
				// double XP, a two-in-three chance, and 2 gives fixed XP. Any other gainedXP gets
				// fixed XP.
				if (gainedXP > 5 && gainedXP < 25)
				{
					int rand = Random.Range (0, 3);
					if (rand <= 1)
						doubleXP = true;
					else
						rewardXP = true;
				}
				else
					rewardXP = true;
			}
			else if (Random.Range (0, 6) <= 0 || newHighScore)
			{
				askToShare = true;
				
				// Horse mode never gets a leaderboard offer.
				if (gameManager.gameMode != GameManager.GameMode.horse)
					viewHighScores = true;
			}
			else if (Random.Range (0, 6) <= 0)
			{
				if (gameManager.gameMode != GameManager.GameMode.horse)
					viewHighScores = true;
			}
			else if (Random.Range (0, 11) <= 0 && !PlayerPrefs.HasKey ("gamerated"))
				askToRate = true;
		}
		else
			rewardXP = true;

		// Whenever XP is on offer, a credit is also offered if none was given before or more than
		// one hour has passed. For example, a last credit 90 minutes ago gives 1.5 hours, which is
		// more than 1.
		if (rewardXP || doubleXP)
		{
			if (PlayerPrefs.HasKey ("creditRewarded"))
			{
				rewardTime = System.DateTime.FromBinary (System.Convert.ToInt64 (PlayerPrefs.GetString ("creditRewarded")));

				if (currentTime.Subtract (rewardTime).TotalHours > creditWaitTime)
					rewardCredit = true;
			}
			else
				rewardCredit = true;
		}
	}

	private void xpGained(int xp)
	{
		gainedXP = xp;
	}

	private void setHighScore(int number)
	{
		newHighScore = true;
	}
}
