/*
 * Plays trick shot games (mode 4) and the tutorial (mode 5) through scripted commands. Trick shot
 * tests fire one shot, then check the itemised commentary and total. They then save or retry the
 * shot from the trick shot menu; saving ends the game and turns the score into XP. The tutorial
 * test checks that each scored basket moves one step on and changes the pages shown.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Trick shot scoring, retry and save; the tutorial's steps.</summary>
public class TrickShotTutorialTests : GameTest
{
	/// <summary>From x = -3, 9 from P1Net, a swish into hoop 1 that peaked at 6.4.</summary>
	string LongHighSwish ()
	{
		// Scores hoop 1 through hoopTriggerBack, which the commentary credits as BEHIND THE
		// BACKBOARD. The itemised lines sum to 3+3+6+2 = 14.
		return Run ("shoot 1 -3 60 10", "ball 1 6.4 1 1") + Score (1, "hoopTriggerBack");
	}

	[Fact]
	public void TrickShotIsScoredAndSavedAsTheNewBest ()
	{
		// The shot stops play and opens the trick shot menu. Saving moves the 14 to the game-over
		// screen, stores it as bestTrickShot and pays 2 XP. Starting another game hides nextCredit
		// and brings back the in-game buttons.
		Run ("click GameManager startGame 4");
		LongHighSwish ();
		Assert.Equal ("14", Text ("P2ScoreText"));
		Assert.Equal ("NEW HIGH SCORE!\nTHREE POINTER! +3\nSWISHED! +3\nRAINBOW! +6\nBEHIND THE BACKBOARD! +2", Text ("commentary"));
		Assert.True (Find ("trickShotMenu").activeSelf);
		Assert.True (Get<GameManager> ().replayShotButton.activeSelf);
		Assert.False (Get<GameManager> ().gameStart);
		Run ("click Scoreboard saveShot");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("14", Text ("P1ScoreText"));
		Assert.Equal ("14", Text ("scoreText"));
		Assert.Equal ("+2", Text ("earnedXPText"));
		Assert.Equal (14, ObscuredPrefs.GetInt ("bestTrickShot"));
		Assert.True (Find ("nextCredit").activeSelf);
		Run ("click GameManager startGame 0");
		var manager = Get<GameManager> ();
		Assert.True (manager.moveButton.activeSelf && manager.shotTypeButton.activeSelf && Find ("pauseButton").activeSelf);
		Assert.False (Find ("nextCredit").activeSelf);
	}

	[Fact]
	public void RetryScoresTheNextShotFromZero ()
	{
		Run ("click GameManager startGame 4");
		LongHighSwish ();
		// Retry clears the score and commentary, and the next shot counts from zero. A plain two
		// pointer then reads as a new high score and, once saved, pays 1 XP.
		Run ("click Scoreboard retryShot");
		Assert.Equal ("0", Text ("P2ScoreText"));
		Assert.Equal ("", Text ("commentary"));
		Assert.False (Find ("trickShotMenu").activeSelf);
		Run ("wait 3.1", "shoot 1 0 60 10", "hit frontRim2");
		Score (2);
		Assert.Equal ("2", Text ("P2ScoreText"));
		Assert.Equal ("NEW HIGH SCORE!\nTWO POINTER! +2", Text ("commentary"));
		Run ("click Scoreboard saveShot");
		Assert.Equal ("+1", Text ("earnedXPText"));
	}

	[Fact]
	public void MoneyballHalvesTheScoreIntoXP ()
	{
		// With this key set, the same 14 point shot pays 7 XP, half the score, where it pays 2
		// without the key.
		ObscuredPrefs.SetInt ("MyRivalBELMEVOBasketballMoneyball", 1);
		Run ("click GameManager startGame 4");
		LongHighSwish ();
		Run ("click Scoreboard saveShot");
		Assert.Equal ("+7", Text ("earnedXPText"));
	}

	[Fact]
	public void WallAndBounceMultiplyTheShot ()
	{
		// The sign-in lets the bounce achievement post, and the changed shot type, wall hit and
		// ground bounce all come before the ball scores: 8 × 2 × 5 = 80.
		Run ("click GooglePlayFunctions signIn", "click GameManager startGame 4", "click Player changeShotType", "shoot 1 -3 60 10", "hit wall", "hit ground ground 3", "ball 0 4 0 1");
		Score (1);
		// 3 far, 3 swish and 2 from beyond 8.5, then twice off the ground and five times off the wall.
		Assert.Equal ("80", Text ("P2ScoreText"));
		Assert.Contains ("ACHIEVEMENT_BOUNCE_SHOT_ID", Social.achievements);
	}

	[Fact]
	public void TutorialStepsFollowItsBaskets ()
	{
		// Free aim is on for the first tutorial shot and off after step 1. Each step follows one
		// scored basket, step 2 swaps the tutorial page for the movement page, and step 3 posts
		// the tutorial achievement.
		Run ("click GooglePlayFunctions signIn", "click GameManager startGame 5");
		Assert.True (Get<GameManager> ().myRival.freeAim);
		var printed = Run ("shoot 1 0 60 10") + Score (2);
		Assert.Contains ("Tutorial step 1", printed);
		Assert.False (Get<GameManager> ().myRival.freeAim);
		Assert.True (Find ("tutorialScreen").activeSelf && Find ("tutorialPage").activeSelf);
		Run ("click Menu hideTutorial");
		Assert.False (Find ("tutorialScreen").activeSelf);
		printed = Run ("shoot 1 0 60 10") + Score (2);
		Assert.Contains ("Tutorial step 2", printed);
		Assert.True (Find ("movementTutorialPage").activeSelf);
		Assert.False (Find ("tutorialPage").activeSelf);
		printed = Run ("shoot 1 0 60 10") + Score (1);
		Assert.Contains ("Tutorial step 3", printed);
		Assert.Contains ("ACHIEVEMENT_TUTORIAL_ID", Social.achievements);
	}
}
