/*
 * Checks when the commentary appears and clears in the streak mode (0) and the timed mode (1). A
 * message clears 2 s after the last one shown, and a miss in timed mode clears it at once.
 * Unpausing in streak mode empties the bubble, and a reset also affects clears already scheduled.
 */
using Xunit;

/// <summary>The commentary bubble in each mode and when it clears.</summary>
public class CommentaryTests : GameTest
{
	[Fact]
	public void StreakBubbleClearsTwoSecondsAfterTheLastMessage ()
	{
		Run ("click GameManager startGame 0");
		Basket ();
		// By 2.1 s the first basket's message has cleared, so the second shows only NICE SHOT!.
		// The swish 1 s later restarts the 2 s count, so the bubble is still full at 1.5 s and
		// empty at 2.1 s.
		Run ("wait 2.1");
		Basket ();
		Assert.Equal ("NICE SHOT!", Text ("commentary"));
		Run ("wait 1", "shoot 1 0 60 10");
		Score (1, "hoopTriggerBack");
		Assert.Equal ("SWISH! +1XP", Text ("commentary"));
		Run ("wait 1.5");
		Assert.Equal ("SWISH! +1XP", Text ("commentary"));
		Run ("wait 0.6");
		Assert.Equal ("", Text ("commentary"));
	}

	[Fact]
	public void TimedSwishShowsItsPointsAndAMissClearsTheBubble ()
	{
		Run ("click GameManager startGame 1");
		Basket ();
		Swish ();
		// In timed mode the swish line carries its points instead of XP.
		Assert.Equal ("SWISH! +2", Text ("commentary"));
		Run ("shoot 1 0 60 10");
		Miss ();
		Assert.Equal ("", Text ("commentary"));
	}

	[Fact]
	public void UnpauseClearsTheBubbleInStreakAndItOrARestartDropsThePendingClears ()
	{
		Run ("click GameManager startGame 0");
		Swish ();
		Run ("click GameManager pauseGame", "click GameManager unpauseGame");
		Assert.Equal ("", Text ("commentary"));
		Run ("wait 3");
		Basket ();
		Run ("wait 2.1");
		Assert.Equal ("", Text ("commentary"));
		Swish ();
		Run ("wait 1", "click GameManager resetGame", "wait 3");
		Swish ();
		Run ("wait 2.1");
		Assert.Equal ("", Text ("commentary"));
	}
}
