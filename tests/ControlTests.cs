/*
 * Checks game flow controls through host commands. Pausing holds the ball fades, the game over and
 * new shots until unpause. A ball still in the air after quitting cannot end a game. Switching
 * sides swaps which player the rival is and stores the shot direction in prefs. Replaying the last
 * shot sends a flagged ball whose basket ends the replay without adding points.
 */
using UnityEngine;
using Xunit;

/// <summary>Pause, switching sides and replaying the last shot.</summary>
public class ControlTests : GameTest
{
	[Fact]
	public void PauseStopsTimeAndShotsUntilUnpausedAlsoOnTheWinterCourt ()
	{
		var pool = Get<Basketballs> ().basketballs;
		Run ("click Background cycleLocation", "click GameManager startGame 0", "shoot 1 0 60 10");
		Miss ();
		// While paused, 3.5 s pass without the missed ball fading or the game ending, and a shot
		// lends no ball; a shot right after unpausing lends none either, and the fade then ends
		// the game.
		Run ("click GameManager pauseGame", "wait 3.5", "shoot 1 0 60 10");
		Assert.True (pool[0].activeSelf);
		Assert.False (pool[1].activeSelf);
		Assert.False (Find ("gameOverScreen").activeSelf);
		Run ("click GameManager unpauseGame", "shoot 1 0 60 10");
		Assert.False (pool[1].activeSelf);
		Run ("wait 3.1");
		Assert.False (pool[0].activeSelf);
		Assert.True (Find ("gameOverScreen").activeSelf);
	}

	[Fact]
	public void BallMissedAfterQuittingDoesNotEndAGame ()
	{
		Run ("click GameManager startGame 0", "shoot 1 0 60 10", "click GameManager quitGame");
		Miss ();
		Run ("wait 4.1");
		Assert.False (Find ("gameOverScreen").activeSelf);
	}

	[Fact]
	public void SwitchedSidesShootTheOtherWayAndAreKept ()
	{
		// switchSides stores -1 under P1shotDirection, and after a relaunch the rival is player 2,
		// whose ball moves left with negative x velocity.
		Run ("click GameManager switchSides");
		Assert.Equal (-1, PlayerPrefs.GetInt ("P1shotDirection"));
		Relaunch ();
		Assert.Equal (2, Get<GameManager> ().myRival.player);
		Run ("click GameManager startGame 0", "shoot 2 0 60 10");
		var ball = Get<Basketballs> ().basketballs[0];
		Assert.True (ball.GetComponent<Rigidbody2D> ().velocity.x < 0f);
		Assert.Equal (-1, ball.GetComponent<Basketball> ().shotDirection);
		// One basket into hoop 2 and then a miss end the streak game with a final score of 1.
		Score (2);
		Run ("shoot 2 0 60 10");
		Miss ();
		Run ("wait 3.1");
		Assert.Equal ("1", Text ("scoreText"));
		Run ("click GameManager switchSides");
		Assert.Equal (1, Get<GameManager> ().myRival.player);
		Assert.Equal (1, PlayerPrefs.GetInt ("P1shotDirection"));
	}

	[Fact]
	public void ReplayBallEndsTheReplayInsteadOfScoring ()
	{
		var manager = Get<GameManager> ();
		Run ("click GameManager startGame 3");
		Swish ();
		Assert.True (manager.replayShotButton.activeSelf);
		Run ("click GameManager replayShot");
		Assert.False (manager.replayShotButton.activeSelf);
		// The replay ball counts in ballsActive and belongs to player 1. Its swish plays the sound
		// and commentary but leaves both score texts empty. By 1.1 s later it has been taken back
		// and the replay button shows again.
		Assert.Equal (1, manager.ballsActive);
		var ball = Get<Basketballs> ().basketballs[0];
		Assert.True (ball.GetComponent<Basketball> ().replayBall);
		Assert.Equal (1, ball.GetComponent<Basketball> ().player);
		Assert.Contains ("play swishSFX", Score (1, "hoopTriggerBack"));
		Assert.Equal ("SWISH!\nAWAY'S TURN TO MATCH", Text ("commentary"));
		Run ("wait 1.1");
		Assert.True (manager.replayShotButton.activeSelf);
		Assert.Equal (0, manager.ballsActive);
		Assert.False (ball.activeSelf);
		Assert.Equal ("", Text ("P1ScoreText") + Text ("P2ScoreText"));
	}
}
