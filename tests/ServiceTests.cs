/*
 * Drives the game through scripted commands and checks its outside services: leaderboard posting
 * around sign-in, the reward offered by the game-over ad button, and in-app purchases. Every test
 * starts from the state the constructor sets, with cleared replay metadata and an ad stub that
 * reports a finished view. Several tests seed the stored times of the last credit and the last ad
 * before playing, so the game-over screen shows a different offer. Those times are written as
 * DateTime binary values in decimal text, as MinutesAgo builds them.
 */
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Sign-in and leaderboards, ads at game over, purchases.</summary>
public class ServiceTests : GameTest
{
	/// <summary>
	/// xUnit builds a fresh instance for every test, so these two lines reset static stubs an
	/// earlier test may have changed, such as the Skipped result that
	/// ASkippedXPVideoBringsBackTheGameOverScreen sets.
	/// </summary>
	public ServiceTests ()
	{
		Everyplay.metadata.Clear ();
		Advertisement.result = ShowResult.Finished;
	}

	/// <summary>A streak game of one swish, ended by a miss.</summary>
	void StreakOfOne ()
	{
		Run ("click GameManager startGame 0");
		Swish ();
		// The 3.1 second wait lets the first ball come back before the second shot, and the final
		// wait lets the missed ball return, which a streak game needs before it shows the
		// game-over screen.
		Run ("wait 3.1", "shoot 1 0 60 10");
		Miss ();
		Run ("wait 3.1");
	}

	/// <summary>
	/// Returns the local time that many minutes before now, as the Int64 from DateTime.ToBinary in
	/// decimal text, the form these tests store under creditRewarded and adShown; MinutesAgo(10) is
	/// now minus ten minutes, and a negative argument gives a future time.
	/// </summary>
	static string MinutesAgo (double minutes)
	{
		return DateTime.Now.AddMinutes (-minutes).ToBinary ().ToString ();
	}

	/// <summary>
	/// While signed out, the best streak of 1 is kept under savedBestStreak and the leaderboard
	/// refuses the score. Signing in posts that kept best once and deletes the key, and a second
	/// sign-in posts nothing more. A later best of 2 goes straight to the board as a second entry.
	/// </summary>
	[Fact]
	public void SignInPostsTheKeptBestsOnceAndLaterBestsAtOnce ()
	{
		StreakOfOne ();
		Assert.Equal (1, ObscuredPrefs.GetInt ("savedBestStreak"));
		Run ("click GameManager startGame 0");
		Swish ();
		Run ("wait 3.1", "shoot 1 0 60 10");
		Miss ();
		Assert.Contains ("score 1 to LEADERBOARD_STREAK_ID refused: not signed in", Run ("wait 3.1"));
		Assert.Empty (Social.scores);
		Run ("click GooglePlayFunctions signIn");
		Assert.True (PlayerPrefs.HasKey ("signedin"));
		Assert.Equal (new[] { new System.Collections.Generic.KeyValuePair<string, long> ("LEADERBOARD_STREAK_ID", 1) }, Social.scores);
		Run ("click GooglePlayFunctions signIn");
		Assert.Single (Social.scores);
		Assert.False (ObscuredPrefs.HasKey ("savedBestStreak"));

		Run ("click GameManager startGame 0");
		Swish ();
		Swish ();
		Run ("wait 3.1", "shoot 1 0 60 10");
		Miss ();
		Run ("wait 3.1");
		// Index 1, because the kept best posted at sign-in is entry 0.
		Assert.Equal (2, Social.scores[1].Value);
		Assert.False (ObscuredPrefs.HasKey ("savedBestStreak"));
	}

	[Fact]
	public void FirstGameOverOffersACreditAndThenTheCardShop ()
	{
		// The first game over offers a credit. The reward stores both timestamps and turns the
		// same button into a link to the card shop. A second press opens the shop in place of the
		// game-over screen, and quitGame closes it.
		StreakOfOne ();
		Assert.Equal ("WATCH  AD  FOR  1  CREDIT", Text ("watchAdText"));
		var printed = Run ("click UnityAds adButtonPressed");
		Assert.Contains ("ad rewardedVideo", printed);
		Assert.Contains ("play creditSFX", printed);
		Assert.Contains ("Credits: 1", printed);
		Assert.Equal ("YOU  EARNED  1  CREDIT!  TAP  TO  VISIT  THE  CARD  SHOP", Text ("watchAdText"));
		Assert.Equal (1, ObscuredPrefs.GetInt ("creditAmount"));
		Assert.True (PlayerPrefs.HasKey ("creditRewarded") && PlayerPrefs.HasKey ("adShown"));
		Assert.True (Find ("gameOverScreen").activeSelf);
		Run ("click UnityAds adButtonPressed");
		Assert.False (Find ("watchAdButton").activeSelf);
		Assert.False (Find ("tableSign").activeSelf);
		Assert.False (Find ("gameOverScreen").activeSelf || Find ("nextCredit").activeSelf);
		Assert.True (Find ("cardShop").activeSelf);
		Run ("click GameManager quitGame");
		Assert.False (Find ("cardShop").activeSelf);
	}

	[Fact]
	public void AfterACreditTheAdOffersXP ()
	{
		// Both timestamps are ten minutes old and one credit is already held, so the offer is XP
		// instead of a credit, and the credit count stays at 1 after the reward.
		PlayerPrefs.SetString ("creditRewarded", MinutesAgo (10));
		PlayerPrefs.SetString ("adShown", MinutesAgo (10));
		ObscuredPrefs.SetInt ("creditAmount", 1);
		StreakOfOne ();
		Assert.Equal ("WATCH  AD  FOR  15  XP", Text ("watchAdText"));
		int xp = ObscuredPrefs.GetInt ("xpAmount");
		Run ("click UnityAds adButtonPressed");
		Assert.Equal (xp + 15, ObscuredPrefs.GetInt ("xpAmount"));
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("YOU  EARNED  15  XP!  TAP  TO  VISIT  THE  CARD  SHOP", Text ("watchAdText"));
		Assert.Equal (1, ObscuredPrefs.GetInt ("creditAmount"));
	}

	[Fact]
	public void ASkippedXPVideoBringsBackTheGameOverScreen ()
	{
		PlayerPrefs.SetString ("creditRewarded", MinutesAgo (10));
		PlayerPrefs.SetString ("adShown", MinutesAgo (10));
		StreakOfOne ();
		// This is set after the game, so only the ad press sees Skipped: nothing is paid, and the
		// game-over screen and nextCredit show again.
		Advertisement.result = ShowResult.Skipped;
		int xp = ObscuredPrefs.GetInt ("xpAmount");
		Run ("click UnityAds adButtonPressed");
		Assert.True (Find ("gameOverScreen").activeSelf && Find ("nextCredit").activeSelf);
		Assert.Equal (xp, ObscuredPrefs.GetInt ("xpAmount"));
	}

	[Fact]
	public void NewBestRightAfterAnAdOffersToShareItForXP ()
	{
		// With an ad shown a minute ago, the new best of 1 brings a share offer. The first press
		// shares the replay with Streak Mode metadata and pays 15 XP, and the second press opens
		// the replays.
		PlayerPrefs.SetString ("adShown", MinutesAgo (1));
		StreakOfOne ();
		Assert.Equal ("SHARE  YOUR  HIGH  SCORE  FOR  15  XP!", Text ("watchAdText"));
		int xp = ObscuredPrefs.GetInt ("xpAmount");
		Assert.Contains ("replay 1 shared", Run ("click UnityAds adButtonPressed"));
		Assert.Equal (xp + 15, ObscuredPrefs.GetInt ("xpAmount"));
		Assert.Equal ("REPLAY  SHARED!  VIEW  MORE  REPLAYS  FROM  THE  COMMUNITY!", Text ("watchAdText"));
		Assert.True (Find ("gameOverScreen").activeSelf && Find ("watchAdButton").activeSelf);
		Assert.Equal ("Streak Mode", Everyplay.metadata["mode"]);
		Assert.Contains ("replays opened", Run ("click UnityAds adButtonPressed"));
		Assert.True (Find ("gameOverScreen").activeSelf);
		Run ("click GameManager quitGame");
		Assert.False (Find ("watchAdButton").activeSelf);
	}

	[Fact]
	public void CardPurchaseIsAnsweredUnpaidAndLeavesTheMoneyballLocked ()
	{
		// Buying from the card shop is answered as declined, so no Moneyball key is written and
		// the Moneyball object stays hidden.
		var printed = Run ("click GameManager unlockCards", "click CardObject buyCard");
		Assert.Contains ("Purchase failed: PaymentDeclined", printed);
		Assert.False (ObscuredPrefs.HasKey ("MyRivalBasketballMoneyball"));
		Assert.False (Find ("Moneyball").activeSelf);
	}

	static Product Product (string field)
	{
		// Reads the product id by reflection from a private static field of UnityIAP, so the test
		// uses the store code's own id. If the field is renamed, GetField returns null and the
		// GetValue call throws.
		var id = (string)typeof (UnityIAP).GetField (field, BindingFlags.Static | BindingFlags.NonPublic).GetValue (null);
		return new Product (new ProductDefinition (id, ProductType.Consumable));
	}

	[Fact]
	public void PaidPurchasesAddCreditsAndUnlockTheMoneyball ()
	{
		// ProcessPurchase is called directly. 10 and 25 credits give 35, and the empty Run()
		// returns the messages those purchases printed.
		var store = Get<UnityIAP> ();
		store.ProcessPurchase (new PurchaseEventArgs (Product ("kProductID10Credits")));
		store.ProcessPurchase (new PurchaseEventArgs (Product ("kProductID25Credits")));
		Assert.Equal (35, ObscuredPrefs.GetInt ("creditAmount"));
		Assert.Contains ("Purchase complete: 25CREDITS", Run ());
		store.ProcessPurchase (new PurchaseEventArgs (Product ("kProductIDMoneyball")));
		Assert.Equal (1, ObscuredPrefs.GetInt ("MyRivalBasketballMoneyball"));
		Assert.Contains ("Item unlocked: Basketball", Run ());
	}

	[Fact]
	public void PurchasesAreRestoredOnlyOnIOS ()
	{
		// The first restore, on Android, stores nothing. Application.platform is static, so it is
		// switched to iPhone only around the second call and set back in finally, so later tests
		// run with Android again.
		Run ("click UnityIAP RestorePurchases");
		Assert.False (PlayerPrefs.HasKey ("purchasesRestored"));
		Application.platform = RuntimePlatform.IPhonePlayer;
		try {
			Run ("click UnityIAP RestorePurchases");
		} finally {
			Application.platform = RuntimePlatform.Android;
		}
		Assert.True (PlayerPrefs.HasKey ("purchasesRestored"));
	}
}
