/*
 * Checks how SaveObject items decide at launch whether they show, based on saved selection keys.
 * Free items show from a plain pref. Locked items also need an unlock key, and purchasable items
 * need the selection key in the obscured prefs. It also checks that P2 items can be ignored under
 * a team colour, that each customization manager steps through its category and saves the choice,
 * that the hat hides the hair, and that the game over screen shows its delayed part late.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Saved items, the customization buttons, the hat and the delayed show.</summary>
public class ItemTests : GameTest
{
	[Fact]
	public void ItemsShowByTheirSavedKeysAndLockedOnesStayHidden ()
	{
		// Selection keys are built from MyRival, BELMEVO, the category and the item name. Face2
		// shows and the unselected Face1 stays hidden, while Shoes3 stays hidden while locked even
		// though it is selected.
		PlayerPrefs.SetInt ("MyRivalBELMEVOFaceFace2", 1);
		PlayerPrefs.SetInt ("MyRivalBELMEVOShoesShoes3", 1);
		Relaunch ();
		Assert.True (Find ("Face2").activeSelf);
		Assert.False (Find ("Face1").activeSelf);
		Assert.False (Find ("Shoes3").activeSelf);

		// Unlocking writes 1 to an obscured key without the BELMEVO part; with the selection still
		// saved, Shoes3 then shows after relaunch.
		Find ("Shoes3").GetComponent<SaveObject> ().UnlockObject ();
		Assert.Equal (1, ObscuredPrefs.GetInt ("MyRivalShoesShoes3"));
		Relaunch ();
		Assert.True (Find ("Shoes3").activeSelf);
	}

	[Fact]
	public void PurchasableItemShowsOnlyOnceBought ()
	{
		// The same selection key in plain prefs is not enough for a purchasable item; it must be
		// in the obscured prefs.
		PlayerPrefs.SetInt ("MyRivalBELMEVOBasketballMoneyball", 1);
		Relaunch ();
		Assert.False (Find ("Moneyball").activeSelf);
		ObscuredPrefs.SetInt ("MyRivalBELMEVOBasketballMoneyball", 1);
		Relaunch ();
		Assert.True (Find ("Moneyball").activeSelf);
	}

	[Fact]
	public void P2ItemsInABlackTeamColourAreIgnored ()
	{
		PlayerPrefs.SetInt ("P2BELMEVOUniformJersey", 1);
		PlayerPrefs.SetInt ("P2BELMEVOUniformTrim", 1);
		// Red sets the primary colour (200, 16, 46). Under it the saved Trim is ignored while the
		// saved Jersey shows and the unsaved Shorts stay hidden, and choosing Blue lifts the
		// ignore.
		Run ("click GameManager startGame 2", "click TeamSelection selectTeam Red");
		Assert.Equal (new Color32 (200, 16, 46, 255), Get<TeamSelection> ().teamColors.primaryTeamColor);
		Assert.False (Find ("Jersey").GetComponent<SaveObject> ().ignoreObject);
		Assert.True (Find ("Trim").GetComponent<SaveObject> ().ignoreObject);
		Assert.True (Find ("Jersey").activeSelf);
		Assert.False (Find ("Shorts").activeSelf);
		Run ("click TeamSelection selectTeam Blue");
		Assert.False (Find ("Trim").GetComponent<SaveObject> ().ignoreObject);
	}

	[Fact]
	public void CustomizationButtonShowsTheNextFreeItemAndKeepsIt ()
	{
		// Each click plays the click sound, shows the next item, saves its key and deletes the
		// previous item's key; after Face2 the next click shows Face1 again.
		var printed = Run ("click FaceManager cycleFace");
		Assert.Contains ("play buttonClickSFX", printed);
		Assert.True (Find ("Face1").activeSelf);
		Assert.True (PlayerPrefs.HasKey ("MyRivalBELMEVOFaceFace1"));
		Run ("click FaceManager cycleFace");
		Assert.False (Find ("Face1").activeSelf);
		Assert.False (PlayerPrefs.HasKey ("MyRivalBELMEVOFaceFace1"));
		Assert.True (Find ("Face2").activeSelf);
		Run ("click FaceManager cycleFace");
		Assert.True (Find ("Face1").activeSelf);
		Run ("click UniformManager cycleUniform", "click PlayerNameManager editPlayerName");
		Relaunch ();
		Assert.True (Find ("Face1").activeSelf && Find ("Uniform1").activeSelf && Find ("PlayerName1").activeSelf);
		Assert.False (Find ("Face2").activeSelf);
	}

	[Fact]
	public void EveryManagerCyclesItsOwnCategory ()
	{
		// For every manager the first click shows item 1 of its category, whose name is the
		// manager name before "Manager" followed by 1.
		foreach (var button in new[] { "BkArmAccManager cycleBkArmAcc", "BkLegAccManager cycleBkLegAcc", "FacialHairManager cycleFacialHair", "FrArmAccManager cycleFrArmAcc", "FrLegAccManager cycleFrLegAcc", "HairColorManager changeHairColor", "HairFadeManager cycleHairFade", "HairStyleManager cycleHairStyle", "HeadAccManager cycleHeadAcc", "ShoesManager cycleShoes", "SkinColorManager changeSkinColor", "SocksManager cycleSocks" }) {
			Assert.Contains ("play buttonClickSFX", Run ("click " + button));
			Assert.True (Find (button.Substring (0, button.IndexOf ("Manager")) + "1").activeSelf, button);
		}
	}

	[Fact]
	public void HatHidesTheHairWhileItIsWorn ()
	{
		// After two head accessory clicks the hair's alpha is 0, and a third click brings it back
		// to 1.
		Run ("click HairStyleManager cycleHairStyle", "click HeadAccManager cycleHeadAcc", "click HeadAccManager cycleHeadAcc");
		var hair = Find ("HairStyle1").GetComponent<SpriteRenderer> ();
		Assert.Equal (0f, hair.color.a);
		Run ("click HeadAccManager cycleHeadAcc");
		Assert.Equal (1f, hair.color.a);
	}

	[Fact]
	public void GameOverScreenShowsItsDelayedPartASecondLater ()
	{
		// The delayed part shows 1 s after the game over screen and is hidden again when a new
		// game starts.
		var delayed = Find ("delayedObject");
		Run ("click GameManager startGame 0", "shoot 1 0 60 10");
		Miss ();
		Run ("wait 3.1");
		Assert.True (Find ("gameOverScreen").activeSelf);
		Assert.False (delayed.activeSelf);
		Run ("wait 1");
		Assert.True (delayed.activeSelf);
		Run ("click GameManager startGame 0");
		Assert.False (delayed.activeSelf);
	}
}
