/*
 * Drives single shots through host commands and checks how the ball pool lends and takes back
 * balls. It also checks how the order of contacts with hoop triggers, rim, board and ground
 * decides a basket or a miss. The same contacts set the shot's kind, sounds and commentary.
 * GameTest's helpers enter trigger 1 of a hoop and then trigger 2 with a named net part, and that
 * part picks the net animation printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The ball pool and how a shot is read from the ball's contacts.</summary>
public class BallTests : GameTest
{
	[Fact]
	public void PoolLendsTheFirstFreeBallAndTakesItBackAfterItsFade ()
	{
		var pool = Get<Basketballs> ().basketballs;
		// The pool holds seven balls, all hidden until a shot lends the first free one; a second
		// shot while the first is out takes index 1.
		Assert.Equal (7, pool.Count);
		Assert.All (pool, b => Assert.False (b.activeSelf));
		Run ("click GameManager startGame 0", "shoot 1 0 60 10");
		Assert.True (pool[0].activeSelf);
		Run ("shoot 1 1 60 10");
		Assert.True (pool[1].activeSelf);
		// After the ground hit the ball is still active at 2.9 s and gone by 3.1 s, and
		// ballsActive drops to 1 for the ball still out.
		Run ("hit ground ground 8", "wait 2.9");
		Assert.True (pool[1].activeSelf);
		Run ("wait 0.2");
		Assert.False (pool[1].activeSelf);
		Assert.Equal (1, Get<GameManager> ().ballsActive);
	}

	[Fact]
	public void SwishScoresWithItsSoundNetAndCommentary ()
	{
		Run ("click GameManager startGame 0");
		var printed = Swish ();
		Assert.Contains ("play swishSFX", printed);
		Assert.Contains ("animate P1Net netSwish", printed);
		Assert.Equal ("1", Text ("P2ScoreText"));
		// The first score on a fresh install is also a new high score, so that line leads the
		// commentary.
		Assert.Equal ("NEW HIGH SCORE!\nSWISH! +1XP", Text ("commentary"));
	}

	[Fact]
	public void BasketNeedsTheTopTriggerAboveTheRimAndThenTheBottomOne ()
	{
		// Entering the top trigger with the ball at 3 does not count, so the bottom trigger after
		// it adds nothing.
		Run ("click GameManager startGame 0", "shoot 1 0 60 10", "ball 0 3 0 -1", "hit P1HoopTrigger1", "hit P1HoopTrigger2 hoopTriggerBottom");
		Assert.Equal ("0", Text ("P2ScoreText"));
		// A bottom trigger of hoop 1 after hoop 2's top trigger does not score; hoop 2's own
		// bottom trigger does, printing that net's animation.
		Run ("hit P2HoopTrigger1", "ball 0 4 0 -1", "hit P2HoopTrigger1", "hit P1HoopTrigger2 hoopTriggerFront");
		Assert.Equal ("0", Text ("P2ScoreText"));
		var printed = Run ("hit P2HoopTrigger2 hoopTriggerFront");
		Assert.Contains ("animate P2Net netFront", printed);
	}

	[Fact]
	public void ReusedBallStartsWithoutTheHeightOfItsLastShot ()
	{
		// The ball reaches 4 before its fade; once lent again, that old height must not let a top
		// trigger at 3 count.
		Run ("click GameManager startGame 1", "shoot 1 0 60 10", "ball 0 4 0 -1", "hit ground ground 8", "wait 3.1", "shoot 1 0 60 10");
		Assert.True (Get<Basketballs> ().basketballs[0].activeSelf);
		Run ("ball 0 3 0 -1", "hit P1HoopTrigger1", "hit P1HoopTrigger2 hoopTriggerBottom");
		Assert.Equal ("0", Text ("P2ScoreText"));
	}

	[Fact]
	public void BankNeedsTheBoardWithoutTheRim ()
	{
		// Board without rim is a bank, played with the swish sound; with the front rim first, the
		// same board hit gives the net sound and no BANK line.
		Run ("click GameManager startGame 0", "shoot 1 0 60 10", "hit backBoard1");
		var printed = Score (1);
		Assert.Contains ("play swishSFX", printed);
		Assert.Equal ("NEW HIGH SCORE!\nBANK SHOT! +1XP", Text ("commentary"));
		Run ("wait 3.5", "shoot 1 0 60 10", "hit frontRim1", "hit backBoard1");
		printed = Score (1);
		Assert.Contains ("play netSFX", printed);
		Assert.DoesNotContain ("BANK", Text ("commentary"));
	}

	[Fact]
	public void HighShotIsARainbow ()
	{
		// The ball placed at 6, above the 4 used by Score, earns RAINBOW, and entering by the back
		// net part adds the rainbow swish line worth 2 XP.
		Run ("click GameManager startGame 0", "shoot 1 0 70 10", "ball 1 6 1 1");
		Score (1, "hoopTriggerBack");
		Assert.Equal ("NEW HIGH SCORE!\nRAINBOW! +1XP\nRAINBOW SWISH! +2XP", Text ("commentary"));
	}

	[Fact]
	public void GroundMissesUnlessBouncesAreAllowedAndTheBounceRisesAboveTheRim ()
	{
		// In the default shot type a ground hit is a miss at once. After changeShotType the ball
		// survives the bounce while rising at 2.3, and misses once it falls at 2.2.
		Run ("click GameManager startGame 0", "shoot 1 0 60 10");
		Assert.Contains ("play crowdAwwSFX", Run ("hit ground ground 3"));

		Run ("click GameManager startGame 0", "click Player changeShotType", "shoot 1 0 60 10");
		Assert.DoesNotContain ("crowdAwwSFX", Run ("hit ground ground 3", "ball 0 2.3 0 1"));
		Assert.Contains ("play crowdAwwSFX", Run ("ball 0 2.2 0 -1"));

		// In HORSE a bounce that rises to 4 and then scores adds OFF THE GROUND! and passes the
		// turn to AWAY.
		Run ("click GameManager startGame 3", "shoot 1 0 60 10", "hit ground ground 3", "ball 0 4 0 1");
		Score (1);
		Assert.Equal ("SWISH!\nOFF THE GROUND!\nAWAY'S TURN TO MATCH", Text ("commentary"));
	}

	[Fact]
	public void ContactsPlayTheirSounds ()
	{
		Run ("click GameManager startGame 0", "shoot 1 0 60 10");
		// The last number of a ground hit picks the bounce sound: 8 high, 6 medium, 5 low.
		Assert.Contains ("play bounceHighSFX", Run ("hit ground ground 8"));
		Assert.Contains ("play bounceMedSFX", Run ("hit ground ground 6"));
		Assert.Contains ("play bounceLowSFX", Run ("hit ground ground 5"));
		Assert.Contains ("play frontRimSFX", Run ("hit frontRim2"));
		Assert.Contains ("play backRimSFX", Run ("hit backRim1"));
		Assert.Contains ("play backboardSFX", Run ("hit backBoard2"));
	}

	[Fact]
	public void FlamesFollowTheShootersFire ()
	{
		Run ("click GameManager startGame 1");
		// Three baskets in a row make the shooter's third ball (index 2) emit from its first
		// child's particle system. After the wait the next shot reuses index 0, which starts with
		// flames, and a miss turns them off.
		for (int i = 0; i < 3; i++) {
			Run ("shoot 1 0 60 10");
			Score (1);
		}
		var pool = Get<Basketballs> ().basketballs;
		Assert.True (pool[2].transform.GetChild (0).GetComponent<ParticleSystem> ().emission.enabled);
		Run ("wait 3.5", "shoot 1 0 60 10");
		var flame = pool[0].transform.GetChild (0).GetComponent<ParticleSystem> ();
		Assert.True (flame.emission.enabled);
		Miss ();
		Assert.False (flame.emission.enabled);
	}

	[Fact]
	public void TrickShotIndicatorShowsWhereTheBallLeftTheView ()
	{
		var indicator = Find ("ballIndicator");
		// In mode 4 the indicator stays hidden while the ball is at (0, 5) and appears once it
		// leaves the view. Its z angle follows the exit: 0 above, 45 up and left, -90 off the
		// right side.
		Run ("click GameManager startGame 4", "shoot 1 0 60 10", "ball 0 5 0 1");
		Assert.False (indicator.activeSelf);
		Run ("ball 2 20 0 1");
		Assert.True (indicator.activeSelf);
		Assert.Equal (0f, indicator.transform.localEulerAngles.z);
		Run ("ball -20 20 0 1");
		Assert.Equal (45f, indicator.transform.localEulerAngles.z);
		Run ("ball 20 3 0 1");
		Assert.Equal (-90f, indicator.transform.localEulerAngles.z);
	}
}
