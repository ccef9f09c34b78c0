/*
 * Plays whole streak games (mode 0) and timed games (mode 1) through scripted commands and checks
 * how they end. It checks when the game-over screen appears, the score, field-goal percentage and
 * XP shown on it, and the stored bests and career totals. Fire is checked in both modes: in streak
 * games it comes from swishes, in timed games from baskets in a row. Timed tests shorten
 * Clock.seconds before starting, so the buzzer comes within a few seconds of play.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Streak and timed games played to their end, and what the end shows.</summary>
public class StreakTimedTests : GameTest
{
	[Fact]
	public void StreakEndsOnAMissOnceTheBallIsBack ()
	{
		// After three swishes the player is on fire. A miss with the ball still out does not end
		// the game, and a further shot then leaves one ball active; the game-over screen comes
		// only after the wait. The 75.0% is 3 made of 4 taken.
		Run ("click GameManager startGame 0");
		for (int i = 0; i < 3; i++)
			Swish ();
		Assert.True (Get<Scoreboard> ().P1OnFire);
		Run ("wait 3.1", "shoot 1 0 60 10");
		Miss ();
		Assert.False (Find ("gameOverScreen").activeSelf);
		Run ("shoot 1 0 60 10");
		Assert.Equal (1, Get<GameManager> ().ballsActive);
		Run ("wait 3.1");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("3", Text ("scoreText"));
		Assert.Equal ("3", Text ("bestScoreText"));
		Assert.Equal ("75.0%", Text ("timedFGPText"));
		// 1 for the first basket, 1 for each swish, and a tenth of 3.
		Assert.Equal ("+4", Text ("earnedXPText"));
		Assert.Equal (3, ObscuredPrefs.GetInt ("bestStreak"));
		Assert.Equal (4, ObscuredPrefs.GetInt ("xpAmount"));
	}

	[Fact]
	public void StreakFireComesFromSwishesAndAnyOtherBasketPutsItOut ()
	{
		// Two swishes and then a plain basket leave the momentum bar at zero width. Three swishes
		// in a row set fire with a red bar, and one plain basket puts it out.
		Run ("click GameManager startGame 0");
		Swish ();
		Swish ();
		Basket ();
		var scoreboard = Get<Scoreboard> ();
		Assert.Equal (0f, scoreboard.P1MomentumBar.transform.localScale.x);
		for (int i = 0; i < 3; i++)
			Swish ();
		Assert.True (scoreboard.P1OnFire);
		Assert.Equal (Color.red, scoreboard.P1MomentumBar.color);
		Basket ();
		Assert.False (scoreboard.P1OnFire);
	}

	[Fact]
	public void StreakTiedBestIsReportedAndANewOneOnlyOnce ()
	{
		// A stored best of 1, read at relaunch, shows at the start. The basket to 1 ties it, the
		// basket to 2 plays levelUpSFX once as the new best, and the basket to 3 plays nothing.
		ObscuredPrefs.SetInt ("bestStreak", 1);
		Relaunch ();
		Run ("click GameManager startGame 0");
		Assert.Equal ("1", Text ("P1ScoreText"));
		Assert.Contains ("Tied high score: 1", Basket ());
		Assert.Contains ("play levelUpSFX", Basket ());
		Assert.DoesNotContain ("play levelUpSFX", Basket ());
		Assert.Equal ("3", Text ("P1ScoreText"));
	}

	[Fact]
	public void TimedEndsWhenTheClockRunsOutAndTheLastBallIsBack ()
	{
		// The shot taken before the 5 second wait is still out when time runs out, so gameStart is
		// false but the game over waits for that ball. Its basket is a buzzer beater worth 2, for
		// 3 with the earlier basket, and the prior sign-in lets the achievement post.
		Get<Clock> ().seconds = 5f;
		Run ("click GooglePlayFunctions signIn", "click GameManager startGame 1");
		Basket ();
		Run ("shoot 1 0 60 10", "wait 5", "hit frontRim1");
		Assert.False (Get<GameManager> ().gameStart);
		Assert.False (Find ("gameOverScreen").activeSelf);
		var printed = Score (1);
		Assert.Contains ("Buzzer beater", printed);
		Assert.Equal ("AT THE BUZZER! +2", Text ("commentary"));
		Assert.Equal ("3", Text ("P2ScoreText"));
		Run ("wait 3.1");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("3", Text ("scoreText"));
		Assert.Equal ("+1", Text ("earnedXPText"));
		Assert.Contains ("ACHIEVEMENT_BUZZER_BEATER_ID", Social.achievements);
	}

	[Fact]
	public void ClockShowsTheSecondsLeftAndSoundsTheLastFiveAndTheBuzzer ()
	{
		// The countdown sound starts between 1.9 and 2.05 seconds in, with 6 showing before it.
		// The buzzer sounds between 6.85 (1.9+0.15+4.8) and 7.05 seconds, as the clock reaches 0.
		Get<Clock> ().seconds = 7f;
		Run ("click GameManager startGame 1");
		Assert.Equal ("7", Text ("clockText"));
		Assert.DoesNotContain ("countdownSFX", Run ("wait 1.9"));
		Assert.Equal ("6", Text ("clockText"));
		Assert.Contains ("play countdownSFX", Run ("wait 0.15"));
		Assert.DoesNotContain ("buzzerSFX", Run ("wait 4.8"));
		Assert.Equal ("1", Text ("clockText"));
		Assert.Contains ("play buzzerSFX", Run ("wait 0.2"));
		Assert.Equal ("0", Text ("clockText"));
	}

	[Fact]
	public void TimedFireDoublesABasketAndTheBuzzerMakesItThree ()
	{
		// The third basket in a row sets fire and is worth 2, so baskets of 1, 1, 2 and 2 make 5.
		// The buzzer basket on fire adds 3 for 8, and a shot after the buzzer leaves the balls in
		// play unchanged.
		Get<Clock> ().seconds = 5f;
		Run ("click GameManager startGame 1");
		Basket ();
		Basket ();
		Assert.Contains ("On fire", Basket ());
		Assert.Equal ("ON FIRE! +2", Text ("commentary"));
		Basket ();
		Assert.Equal ("5", Text ("P2ScoreText"));
		Run ("shoot 1 0 60 10", "wait 5", "hit frontRim1");
		Score (1);
		Assert.Equal ("8", Text ("P2ScoreText"));
		Assert.Equal ("AT THE BUZZER! +3", Text ("commentary"));
		int inPlay = Get<GameManager> ().ballsActive;
		Run ("shoot 1 0 60 10");
		Assert.Equal (inPlay, Get<GameManager> ().ballsActive);
	}

	[Fact]
	public void FieldGoalPercentageIsNAWithoutAttemptsAndOtherwiseMadeOverTaken ()
	{
		// Seven baskets, with a 3.1 second wait after every third, then three misses: 7 made of 10
		// taken is 70.0%. The side with no attempts shows N/A, and the career counts are stored as
		// floats.
		Get<Clock> ().seconds = 10f;
		Run ("click GameManager startGame 1");
		for (int i = 1; i <= 7; i++) {
			Basket ();
			if (i % 3 == 0)
				Run ("wait 3.1");
		}
		for (int i = 0; i < 3; i++) {
			Run ("shoot 1 0 60 10");
			Miss ();
		}
		Run ("wait 4");
		Assert.Equal ("70.0%", Text ("P1FGPText"));
		Assert.Equal ("N/A", Text ("P2FGPText"));
		Assert.Equal (7f, PlayerPrefs.GetFloat ("careerShotsMade"));
		Assert.Equal (10f, PlayerPrefs.GetFloat ("careerShotAttempts"));
		// On fire from the third basket, the last four are worth 2.
		Assert.Equal (11, PlayerPrefs.GetInt ("pointsTotal"));
	}

	[Fact]
	public void CareerTotalsCountOnlyForAHumanRival ()
	{
		// With an AI rival the game still ends on the miss, but pointsTotal is never written.
		Get<GameManager> ().myRival.isAI = true;
		Run ("click GameManager startGame 0");
		Basket ();
		Run ("shoot 1 0 60 10");
		Miss ();
		Run ("wait 3.1");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.False (PlayerPrefs.HasKey ("pointsTotal"));
	}
}
