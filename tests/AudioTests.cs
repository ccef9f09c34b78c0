/*
 * Checks the AudioManager through host commands and the printed "play" lines. It covers which
 * music track runs in the menu, in a game and on the winter court, and how the music and effects
 * toggles set the volumes. It also covers how the large crowd fades after the buzzer and is
 * restored. Assertions read isPlaying and volume straight off the manager's sources in the scene
 * that GameTest builds.
 */
using UnityEngine;
using Xunit;

/// <summary>Music, effects, the crowd and its fade.</summary>
public class AudioTests : GameTest
{
	[Fact]
	public void GameMusicPlaysFromStartToQuitAndTheWinterTrackInWinter ()
	{
		var audio = Get<AudioManager> ();
		Assert.True (audio.menuMusic.isPlaying);
		Assert.Contains ("play gameMusic", Run ("click GameManager startGame 0"));
		Assert.False (audio.menuMusic.isPlaying);
		// Resetting keeps the game going without printing another play line for the game track.
		Assert.DoesNotContain ("play gameMusic", Run ("click GameManager resetGame"));
		Assert.Contains ("play menuMusic", Run ("click GameManager quitGame"));
		Assert.False (audio.gameMusic.isPlaying);

		// Switching to the winter location first makes the next start play the winter track
		// instead of the usual one.
		Run ("click Background cycleLocation");
		Assert.Contains ("play gameMusicWinter", Run ("click GameManager startGame 0"));
		Run ("click GameManager quitGame");
		Assert.False (audio.gameMusicWinter.isPlaying);
	}

	[Fact]
	public void TogglesMuteAndEffectsOffIsKeptForTheNextLaunch ()
	{
		Run ("click GameOptions toggleMusic");
		Assert.Equal (0f, Get<AudioManager> ().menuMusic.volume);
		Run ("click GameOptions toggleMusic");
		Assert.Equal (0.5f, Get<AudioManager> ().menuMusic.volume);

		Run ("click GameOptions toggleSFX");
		Assert.Equal (0f, Get<AudioManager> ().swishSFX.volume);
		// Relaunch keeps prefs, so effects stay muted, and the crowd at the next game start is
		// muted along with them.
		Relaunch ();
		Assert.Equal (0f, Get<AudioManager> ().swishSFX.volume);
		Run ("click GameManager startGame 1");
		Assert.Equal (0f, Get<AudioManager> ().largeCrowd.volume);
		Run ("click GameOptions toggleSFX");
		Assert.Equal (1f, Get<AudioManager> ().swishSFX.volume);
		// Turning effects back on removes the SFXOff key rather than storing an "on" value.
		Assert.False (PlayerPrefs.HasKey ("SFXOff"));
	}

	[Fact]
	public void CrowdFadesToZeroFromThreeToSixSecondsAfterTheBuzzer ()
	{
		var crowd = Get<AudioManager> ().largeCrowd;
		// With a 5 s clock the buzzer comes 5 s after the start. Worked times after the buzzer: at
		// 3 s the volume is still 0.5; at 4.5 s it is about 0.25; at 5.95 s it is near 0; at 6.1 s
		// the crowd has stopped and its volume is back at 0.5.
		Get<Clock> ().seconds = 5f;
		Run ("click GameManager startGame 1", "wait 5", "wait 3");
		Assert.Equal (0.5f, crowd.volume);
		Run ("wait 1.5");
		Assert.InRange (crowd.volume, 0.24f, 0.26f);
		Run ("wait 1.45");
		Assert.InRange (crowd.volume, 0f, 0.02f);
		Run ("wait 0.15");
		Assert.False (crowd.isPlaying);
		Assert.Equal (0.5f, crowd.volume);
	}

	[Fact]
	public void CrowdPlaysAgainInTheNextPeriodAfterItsFade ()
	{
		Get<Clock> ().seconds = 5f;
		// The 5 s period plus the 6 s fade ends at 11 s, so at 11.1 s the crowd is silent until
		// the next quarter starts it again.
		Run ("click GameManager startGame 2", "wait 11.1");
		Assert.False (Get<AudioManager> ().largeCrowd.isPlaying);
		Assert.Contains ("play largeCrowd", Run ("click GameManager nextQuarter"));
	}

	[Fact]
	public void ResetStopsTheFade ()
	{
		var crowd = Get<AudioManager> ().largeCrowd;
		Get<Clock> ().seconds = 5f;
		// At 9.5 s the fade is 4.5 s in; resetting then puts the volume back at 0.5, and it stays
		// there 2 s later.
		Run ("click GameManager startGame 1", "wait 9.5", "click GameManager resetGame", "wait 2");
		Assert.Equal (0.5f, crowd.volume);
	}

	[Fact]
	public void CheerDoesNotCutOffACheerThatIsPlaying ()
	{
		var audio = Get<AudioManager> ();
		// With cheer 01 busy, CrowdCheer plays 02; after 1.1 s, with 02 restarted, it plays 01
		// instead of cutting 02 off.
		audio.crowdCheer01SFX.Play ();
		audio.CrowdCheer ();
		Assert.True (audio.crowdCheer02SFX.isPlaying);
		Run ("wait 1.1");
		audio.crowdCheer02SFX.Play ();
		audio.CrowdCheer ();
		Assert.True (audio.crowdCheer01SFX.isPlaying);
	}
}
