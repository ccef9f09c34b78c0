using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The screens around a game: the tutorial pages, the pause button, the game over screen and the
/// card shop. XP and credits earned anywhere are added to the "xpAmount" and "creditAmount" keys,
/// with their sound and a log line of the new total; XP from an ad or a shared replay brings the
/// game over screen back with its next offer.
/// </summary>
public class Menu : MonoBehaviour {

	public delegate void MenuAction ();
	public static event MenuAction GameOver;

	public GameObject tutorialScreen;
	public GameObject tutorialPage;
	public GameObject movementTutorialPage;
	public GameObject pauseButton;
	public GameObject gameOverScreen;
	public GameObject nextCredit;
	public GameObject cardShop;
	public AudioManager audioManager;

	void OnEnable () {
		Scoreboard.AddXP += addXP;
		UnityAds.AddXP += adXP;
		UnityAds.AddCredit += addCredit;
		UnityIAP.AddCredit += addCredit;
		UnityAds.AdWatched += adWatched;
		UnityIAP.PurchaseComplete += purchaseComplete;
		UnityIAP.PurchaseFailed += purchaseFailed;
		UnityIAP.itemUnlocked += itemUnlocked;
	}

	void OnDisable () {
		Scoreboard.AddXP -= addXP;
		UnityAds.AddXP -= adXP;
		UnityAds.AddCredit -= addCredit;
		UnityIAP.AddCredit -= addCredit;
		UnityAds.AdWatched -= adWatched;
		UnityIAP.PurchaseComplete -= purchaseComplete;
		UnityIAP.PurchaseFailed -= purchaseFailed;
		UnityIAP.itemUnlocked -= itemUnlocked;
	}

	public void showTutorial () {
		tutorialPage.SetActive (true);
		movementTutorialPage.SetActive (false);
	}

	public void showMovementTutorial () {
		tutorialPage.SetActive (false);
		movementTutorialPage.SetActive (true);
	}

	public void hideTutorial () {
		tutorialScreen.SetActive (false);
	}

	public void gameOver () {
		gameOverScreen.SetActive (true);
		nextCredit.SetActive (true);
		GameOver ();
	}

	void addXP (int xp) {
		ObscuredPrefs.SetInt ("xpAmount", ObscuredPrefs.GetInt ("xpAmount") + xp);
		audioManager.xpSFX.Play ();
		Debug.Log ("XP: " + ObscuredPrefs.GetInt ("xpAmount"));
	}

	void adXP (int xp) {
		addXP (xp);
		gameOver ();
	}

	void addCredit (int amount) {
		ObscuredPrefs.SetInt ("creditAmount", ObscuredPrefs.GetInt ("creditAmount") + amount);
		audioManager.creditSFX.Play ();
		Debug.Log ("Credits: " + ObscuredPrefs.GetInt ("creditAmount"));
	}

	void adWatched () {
		Debug.Log ("Ad watched");
	}

	void purchaseComplete (string product) {
		Debug.Log ("Purchase complete: " + product);
	}

	void purchaseFailed (string reason) {
		Debug.Log ("Purchase failed: " + reason);
	}

	void itemUnlocked (string parentName) {
		Debug.Log ("Item unlocked: " + parentName);
	}
}
