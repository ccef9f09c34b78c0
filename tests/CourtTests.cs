/*
 * Checks the location cycle between arena and winter, which is kept in prefs, and how each game
 * and the menu dress the court sprites and props. It also checks when the press table's sign and
 * light show against the clock, pauses and menus. The credit links are checked by the link each
 * one prints as opened.
 */
using UnityEngine;
using Xunit;

/// <summary>The location, the press table and the credit links.</summary>
public class CourtTests : GameTest
{
	[Fact]
	public void WinterDressesTheCourtInEveryGameAndIsKeptForTheNextLaunch ()
	{
		var background = Get<Background> ();
		// Winter survives a relaunch and gives every mode the winter sprite and snow while hiding
		// the press table. Quitting restores the menu sprite and the table, but not the tree
		// lights.
		Run ("click Background cycleLocation");
		Assert.Equal ("WINTER", Text ("locationText"));
		Relaunch ();
		background = Get<Background> ();
		Assert.Equal ("WINTER", Text ("locationText"));
		Run ("click GameManager startGame 3");
		Assert.Equal ("winter", background.background.sprite.name);
		Assert.True (Find ("snow").activeSelf);
		Assert.False (Find ("PressTable").activeSelf);
		Run ("click GameManager quitGame");
		Assert.Equal ("menu", background.background.sprite.name);
		Assert.True (Find ("PressTable").activeSelf);
		Assert.False (Find ("treeLights").activeSelf);

		// Cycling back to arena deletes the background key instead of storing a default, and puts
		// back the arena sprite and the jumbotron scoreboard.
		Run ("click Background cycleLocation", "click GameManager startGame 0");
		Assert.Equal ("ARENA", Text ("locationText"));
		Assert.False (PlayerPrefs.HasKey ("background"));
		Assert.Equal ("arena", background.background.sprite.name);
		Assert.Equal ("jumbotron", background.scoreboard.sprite.name);
	}

	[Fact]
	public void PressTableSignShowsDuringPlayAndItsLightAfterTheBuzzer ()
	{
		var sign = Find ("tableSign");
		var light = Find ("tableLight");
		// With a 5 s clock the light comes on at the buzzer and goes off for the next quarter.
		// Pausing twice hides the sign, and it returns after unpausing. unlockCards hides both,
		// and quitting a timed game leaves the sign hidden.
		Get<Clock> ().seconds = 5f;
		Run ("click GameManager startGame 2");
		Assert.True (sign.activeSelf);
		Assert.False (light.activeSelf);
		Run ("wait 5");
		Assert.True (light.activeSelf);
		Run ("click GameManager nextQuarter");
		Assert.False (light.activeSelf);
		Run ("click GameManager pauseGame", "click GameManager pauseGame");
		Assert.False (sign.activeSelf);
		Run ("click GameManager unpauseGame", "wait 5");
		Assert.True (sign.activeSelf && light.activeSelf);
		Run ("click GameManager unlockCards");
		Assert.False (sign.activeSelf || light.activeSelf);
		Run ("click GameManager startGame 1", "click GameManager quitGame");
		Assert.False (sign.activeSelf);
	}

	[Fact]
	public void CreditLinksOpenTheStudiosPages ()
	{
		Assert.Contains ("open fb://page/000000000000000", Run ("click CreditLinks FacebookLink"));
		Assert.Contains ("open twitter://user?screen_name=samplestudiogame", Run ("click CreditLinks TwitterLink"));
	}
}
