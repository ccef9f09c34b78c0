/*
 * Plays HORSE (mode 3), where one side sets a shot and the other must match it. A match passes the
 * turn, and a failed match gives a letter and the next free shot. P2ScoreText shows at most the
 * last three letters, as in ORS and RSE. The letter that would finish the word opens a challenge
 * menu that stops the game, where the setter can prove the shot or AWAY can retry it. A proof that
 * goes in or a retry that misses ends the game. PIG mode shortens the word and is kept in prefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>HORSE and PIG, set and matched shots, letters, the challenge and victory.</summary>
public class HorseTests : GameTest
{
	public HorseTests ()
	{
		// Every test starts in a HORSE game, so it begins with HOME's free shot.
		Run ("click GameManager startGame 3");
	}

	/// <summary>Player 1 sets a swish, and player 2 misses it and then misses the free shot.</summary>
	string LetterForPlayer2 ()
	{
		// HOME's swish sets the shot. AWAY's miss costs a letter and gives AWAY the free shot,
		// which it also misses, and the 3.1 s wait lets that ball fade. The printed text from both
		// AWAY shots is returned so callers can look for Challenge.
		Swish ();
		var printed = Run ("shoot 2 0 60 10");
		printed += Miss () + Run ("shoot 2 0 60 10");
		Miss ();
		Run ("wait 3.1");
		return printed;
	}

	[Fact]
	public void SetShotIsMatchedOrCostsALetter ()
	{
		Assert.Equal ("FREE SHOT FOR HOME", Text ("commentary"));
		Swish ();
		Assert.Equal ("SWISH!\nAWAY'S TURN TO MATCH", Text ("commentary"));
		Assert.False (Get<GameManager> ().myRival.gameObject.activeSelf);
		Assert.True (Get<GameManager> ().player2.gameObject.activeSelf);
		// A front-rim basket does not match a swish, so AWAY takes the H and the free shot. HOME's
		// later basket with an extra board hit still matches AWAY's front-rim shot.
		Run ("shoot 2 0 60 10", "hit frontRim1");
		Score (1);
		Assert.Equal ("AWAY HAS RECEIVED A LETTER!\nFREE SHOT FOR AWAY", Text ("commentary"));
		Assert.Equal ("H", Text ("P2ScoreText"));
		Run ("wait 3.1", "shoot 2 0 60 10", "hit frontRim2");
		Score (2);
		Assert.True (Get<GameManager> ().myRival.gameObject.activeSelf);
		Run ("shoot 1 0 60 10", "hit frontRim2", "hit backBoard2");
		var printed = Score (2);
		Assert.Contains ("New shot", printed);
		Assert.Equal ("SHOT HAS BEEN MATCHED!\nFREE SHOT FOR HOME", Text ("commentary"));
		Assert.Equal ("", Text ("P1ScoreText"));
	}

	[Fact]
	public void LettersRunToORSAndThenTheChallenge ()
	{
		foreach (var letters in new[] { "H", "HO", "HOR", "ORS" }) {
			LetterForPlayer2 ();
			Assert.Equal (letters, Text ("P2ScoreText"));
		}
		Assert.Contains ("Challenge", LetterForPlayer2 ());
		Assert.True (Find ("horseChallengeMenu").activeSelf);
		Assert.False (Get<GameManager> ().gameStart);
		Assert.Equal ("ORS", Text ("P2ScoreText"));
	}

	[Fact]
	public void ProvenShotWinsAndAMissedProofPlaysOn ()
	{
		for (int i = 0; i < 5; i++)
			LetterForPlayer2 ();
		// Both the Scoreboard and the Commentary proveShot buttons are clicked; a missed proof
		// gives no letter and play goes on.
		Run ("click Scoreboard proveShot", "click Commentary proveShot");
		Assert.Equal ("HOME WILL ATTEMPT A SHOT FOR THE WIN!", Text ("commentary"));
		Assert.True (Get<GameManager> ().myRival.gameObject.activeSelf);
		Run ("shoot 1 0 60 10");
		Miss ();
		Assert.Equal ("HOME MISSED THE SHOT!\nFREE SHOT FOR HOME", Text ("commentary"));
		Assert.Equal ("ORS", Text ("P2ScoreText"));

		// Both free shots miss, then HOME sets a swish and AWAY's miss opens the challenge again.
		// This proof goes in, spelling RSE, and the game over screen waits for the ball's 3.1 s
		// fade.
		Run ("wait 3.1", "shoot 1 0 60 10");
		Miss ();
		Run ("shoot 2 0 60 10");
		Miss ();
		Run ("wait 3.1");
		Swish ();
		Run ("shoot 2 0 60 10");
		Miss ();
		Run ("click Scoreboard proveShot");
		var printed = Swish ();
		Assert.Contains ("Game winner", printed);
		Assert.Equal ("RSE", Text ("P2ScoreText"));
		Assert.False (Find ("gameOverScreen").activeSelf);
		Run ("wait 3.1");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("+10", Text ("earnedXPText"));
		Assert.Equal (1, PlayerPrefs.GetInt ("careerWins"));
	}

	[Fact]
	public void RetryThatMatchesStaysInAndOneThatFailsLoses ()
	{
		for (int i = 0; i < 5; i++)
			LetterForPlayer2 ();
		// A made retry keeps AWAY in at ORS. A missed retry spells RSE and ends the game with +10
		// XP, stored in the obscured prefs.
		Run ("click Scoreboard retryShot", "click Commentary retryShot");
		Assert.Equal ("AWAY WILL ATTEMPT TO STAY IN THE GAME!", Text ("commentary"));
		Run ("shoot 2 0 60 10");
		Score (1, "hoopTriggerBack");
		Assert.Equal ("AWAY MADE THE SHOT!\nFREE SHOT FOR HOME", Text ("commentary"));
		Assert.True (Get<GameManager> ().myRival.gameObject.activeSelf);
		Assert.Equal ("ORS", Text ("P2ScoreText"));

		Run ("wait 3.1");
		LetterForPlayer2 ();
		Run ("click Scoreboard retryShot", "shoot 2 0 60 10");
		Miss ();
		Assert.Equal ("RSE", Text ("P2ScoreText"));
		Run ("wait 3.1");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.Equal ("+10", Text ("earnedXPText"));
		Assert.Equal (10, ObscuredPrefs.GetInt ("xpAmount"));
	}

	[Fact]
	public void PigIsSpelledToPIAndKeptAsTheChosenLength ()
	{
		// PIG mode is stored as a pref key, and its challenge comes after PI. A missed retry
		// completes PIG, which is also set as the recording's mode metadata.
		Run ("click Scoreboard toggleHorseMode");
		Assert.Equal ("LENGTH: PIG", Text ("horseModeText"));
		Assert.True (PlayerPrefs.HasKey ("pigMode"));
		Run ("click GameManager startGame 3");
		LetterForPlayer2 ();
		LetterForPlayer2 ();
		Assert.Equal ("PI", Text ("P2ScoreText"));
		Assert.Contains ("Challenge", LetterForPlayer2 ());
		Run ("click Scoreboard retryShot", "shoot 2 0 60 10");
		Miss ();
		Assert.Equal ("PIG", Text ("P2ScoreText"));
		Run ("wait 3.1");
		Assert.Equal ("PIG", Everyplay.metadata["mode"]);
		Run ("click Scoreboard toggleHorseMode");
		Assert.Equal ("LENGTH: HORSE", Text ("horseModeText"));
	}
}
