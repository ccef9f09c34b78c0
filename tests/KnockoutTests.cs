/*
 * Plays Knockout (mode 2) with a 5 s clock for each period. Player 2 shoots by itself, and a
 * period ends only after the buzzer once the last ball is done. After the fourth period the game
 * over screen shows the score and XP, and the career and best records are saved. The Period and
 * Periods helpers script the AI's single miss so tests can step through periods quickly.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Knockout, four periods against player 2 (the AI, shooting by itself), with career wins and losses and XP against the AI.</summary>
public class KnockoutTests : GameTest
{
	public KnockoutTests ()
	{
		// The clock is set before each test's start so every period lasts 5 s; after a relaunch it
		// has to be set again, as one test does.
		Get<Clock> ().seconds = 5f;
	}

	/// <summary>A period from its start in which the AI shoots once, after 2 s, and misses.</summary>
	void Period ()
	{
		// The 2.1 s wait lets the AI's ball out, and the 3.1 s after its miss lets it fade. That
		// takes the period to 5.2 s, past the 5 s buzzer.
		Run ("wait 2.1");
		Miss ();
		Run ("wait 3.1");
	}

	void Periods (int count)
	{
		for (int i = 0; i < count; i++) {
			Run ("click GameManager nextQuarter");
			Period ();
		}
	}

	[Fact]
	public void FourPeriodsAgainstTheAIShootingByItselfEndWithAWin ()
	{
		var pool = Get<Basketballs> ().basketballs;
		Run ("click GameManager startGame 2");
		Assert.True (Get<GameManager> ().player2.gameObject.activeSelf);
		Basket (1);
		// The AI shoots about 2 s in: no ball at 1.9 s, then at 2.1 s one from player 2 going left
		// (direction -1). At 3.1 s it is still the only ball of player 2 out.
		Run ("wait 1.9");
		Assert.False (pool[1].activeSelf);
		Run ("wait 0.2");
		var ball = pool[1].GetComponent<Basketball> ();
		Assert.True (pool[1].activeSelf && ball.player == 2 && ball.shotDirection == -1);
		Run ("wait 1");
		Assert.Single (pool, b => b.activeSelf && b.GetComponent<Basketball> ().player == 2);
		Run ("hit frontRim2");
		Score (2);
		Basket (1);
		// Two 2-point baskets for player 1 and one for the AI give 4 to 2. After the buzzer the
		// quarter stats show 2 made for player 1 and 100.0% for the AI's 1 of 1.
		Assert.Equal ("4", Text ("P1ScoreText"));
		Assert.Equal ("2", Text ("P2ScoreText"));
		Run ("wait 3.1");
		Assert.Equal ("2", Text ("P1QtrFGMText"));
		Assert.Equal ("100.0%", Text ("P2QtrFGPText"));
		Assert.False (Find ("gameOverScreen").activeSelf);
		Periods (2);
		// A period in which player 1 takes no shot shows N/A as the percentage, and only the end
		// of the fourth period brings up the game over screen.
		Assert.Equal ("N/A", Text ("P1QtrFGPText"));
		Assert.False (Find ("gameOverScreen").activeSelf);
		Periods (1);
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("4", Text ("scoreText"));
		// A win against the AI gives +1 XP and one career win, and stores 4 and 2 as this game's
		// best values.
		Assert.Equal ("+1", Text ("earnedXPText"));
		Assert.Equal (1, PlayerPrefs.GetInt ("careerWins"));
		Assert.Equal (4, ObscuredPrefs.GetInt ("bestKnockout"));
		Assert.Equal (2, ObscuredPrefs.GetInt ("bestKnockoutWin"));
	}

	[Fact]
	public void PeriodWaitsForTheLastBallAndALateBasketIsABuzzerBeater ()
	{
		Run ("click GameManager startGame 2", "wait 2.1");
		Miss ();
		// The rim is hit before the buzzer and the wait ends at 5.1 s, so a basket after it is a
		// buzzer beater. The period's attempt count only shows once the ball has faded.
		Run ("shoot 1 0 60 10", "hit frontRim1", "wait 3");
		Assert.Equal ("", Text ("P1QtrFGAText"));
		Assert.Contains ("Buzzer beater", Score (1));
		Assert.Equal ("2", Text ("P1ScoreText"));
		Run ("wait 3.1");
		Assert.Equal ("1", Text ("P1QtrFGAText"));
	}

	[Fact]
	public void BasketInTheNextPeriodIsNoBuzzerBeater ()
	{
		Run ("click GameManager startGame 2");
		Period ();
		// A ball shot after nextQuarter belongs to the new period, so its basket is no buzzer
		// beater and prints no cheer.
		Run ("click GameManager nextQuarter");
		var printed = Basket (1);
		Assert.DoesNotContain ("Buzzer beater", printed);
		Assert.DoesNotContain ("cheer", printed);
	}

	[Fact]
	public void TieIsALossAndTheMoneyballRaisesTheLeastXP ()
	{
		// With no baskets the game ends 0 to 0. The tie is recorded as a loss, and owning the
		// Moneyball gives +5 XP.
		ObscuredPrefs.SetInt ("MyRivalBELMEVOBasketballMoneyball", 1);
		Run ("click GameManager startGame 2");
		Period ();
		Periods (3);
		Assert.Equal (1, PlayerPrefs.GetInt ("careerLosses"));
		Assert.Equal ("+5", Text ("earnedXPText"));
	}

	[Fact]
	public void CareerWinsAndLossesAreBothKeptAcrossLaunches ()
	{
		// One basket wins the first game. The relaunch keeps the prefs, so the second, scoreless
		// game adds a loss beside the stored win.
		Run ("click GameManager startGame 2");
		Basket (1);
		Period ();
		Periods (3);
		Relaunch ();
		Get<Clock> ().seconds = 5f;
		Run ("click GameManager startGame 2");
		Period ();
		Periods (3);
		Assert.Equal (1, PlayerPrefs.GetInt ("careerWins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("careerLosses"));
	}

	[Fact]
	public void NoXPAgainstAHuman ()
	{
		// With player 2 not under AI control, plain 5 s waits end each period; a win gives +0 XP
		// and no best Knockout key is saved.
		Get<GameManager> ().player2.isAI = false;
		Run ("click GameManager startGame 2");
		Basket (1);
		Run ("wait 5");
		for (int i = 0; i < 3; i++)
			Run ("click GameManager nextQuarter", "wait 5");
		Assert.Equal ("+0", Text ("earnedXPText"));
		Assert.False (ObscuredPrefs.HasKey ("bestKnockout"));
	}
}
