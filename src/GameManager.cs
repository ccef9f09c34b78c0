using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a game of the chosen mode from its start to the game over screen through static events. A
/// game ends once its mode's end holds and no ball is still in play; from then on no new shot is
/// taken. Streak ends on a miss, timed when the clock runs out, knockout after the fourth period,
/// HORSE on P1Victory and trick shot at once when the shot is saved.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum GameMode { streak, timed, knockout, horse, trickshot, tutorial, dailyChallenge }

	public delegate void GameAction ();
	public static event GameAction StartGame;
	public static event GameAction QuitGame;
	public static event GameAction ResetGame;
	public static event GameAction NextQuarter;
	public static event GameAction EndGame;
	public static event GameAction EndPeriod;
	public static event GameAction SwitchSides;
	public static event GameAction ReplayShot;
	public static event GameAction Paused;
	public static event GameAction Unpaused;
	public static event GameAction UnlockCards;

	public GameMode gameMode;
	public Scoreboard scoreboard;
	public AudioManager audioManager;
	public Menu menu;
	public Text commentaryText;
	public Text TeamNameDisplay1;
	public Text TeamNameDisplay2;
	public Player myRival;
	public Player player2;
	public GameObject moveButton;
	public GameObject shotTypeButton;
	public GameObject replayShotButton;

	[HideInInspector] public bool gameStart;
	[HideInInspector] public int ballsActive;

	Player lastShooter;
	bool gameEnding;
	bool periodEnding;
	bool gameStartBeforePause;
	int quarter;

	void OnEnable () {
		Basketball.ShotReleased += ballReleased;
		Basketball.IncreaseStamina += ballReturned;
		Basketball.EndReplay += replayEnded;
		Basketball.ShotMissed += shotMissed;
		Clock.clockHasExpired += clockExpired;
		Scoreboard.P1Victory += horseWon;
		Scoreboard.TrickShotAttempt += trickShotSaved;
		Scoreboard.SwitchTurns += switchTurns;
		Scoreboard.OnFire += onFire;
		Scoreboard.BuzzerBeater += buzzerBeater;
		Scoreboard.GameWinner += gameWinner;
		Scoreboard.TiedHighScore += tiedHighScore;
		Scoreboard.NewShot += newShot;
		Scoreboard.Challenge += challenge;
		Scoreboard.TutorialProgress += tutorialProgress;
	}

	void OnDisable () {
		Basketball.ShotReleased -= ballReleased;
		Basketball.IncreaseStamina -= ballReturned;
		Basketball.EndReplay -= replayEnded;
		Basketball.ShotMissed -= shotMissed;
		Clock.clockHasExpired -= clockExpired;
		Scoreboard.P1Victory -= horseWon;
		Scoreboard.TrickShotAttempt -= trickShotSaved;
		Scoreboard.SwitchTurns -= switchTurns;
		Scoreboard.OnFire -= onFire;
		Scoreboard.BuzzerBeater -= buzzerBeater;
		Scoreboard.GameWinner -= gameWinner;
		Scoreboard.TiedHighScore -= tiedHighScore;
		Scoreboard.NewShot -= newShot;
		Scoreboard.Challenge -= challenge;
		Scoreboard.TutorialProgress -= tutorialProgress;
	}

	/// <summary>
	/// The side chosen with switchSides is kept between launches; without one, myRival plays
	/// player 1, whose figures the game summary then shows.
	/// </summary>
	void Start () {
		if (PlayerPrefs.GetInt ("P1shotDirection") == -1) {
			myRival.player = 2;
			player2.player = 1;
		} else {
			PlayerPrefs.SetInt ("P1shotDirection", 1);
		}
	}

	public void startGame (int mode) {
		gameMode = (GameMode)mode;
		resetGame ();
	}

	public void resetGame () {
		gameEnding = false;
		periodEnding = false;
		quarter = 1;
		myRival.gameObject.SetActive (true);
		player2.gameObject.SetActive (gameMode == GameMode.knockout);
		if (gameMode == GameMode.tutorial) {
			myRival.freeAim = true;
		}
		ResetGame ();
		ballsActive = 0;
		StartGame ();
		gameStart = true;
		Time.timeScale = 1f;
		moveButton.SetActive (true);
		shotTypeButton.SetActive (true);
		menu.pauseButton.SetActive (true);
		hideGameOver ();
	}

	public void quitGame () {
		gameStart = false;
		gameEnding = false;
		periodEnding = false;
		myRival.gameObject.SetActive (true);
		player2.gameObject.SetActive (false);
		Time.timeScale = 1f;
		QuitGame ();
		hideGameOver ();
	}

	/// <summary>
	/// The game over screen goes with its nextCredit button and the card shop opened from it.
	/// </summary>
	void hideGameOver () {
		menu.gameOverScreen.SetActive (false);
		menu.nextCredit.SetActive (false);
		menu.cardShop.SetActive (false);
	}

	/// <summary>
	/// Pausing stops the game's time, so balls in the air, fades and the clock wait too.
	/// </summary>
	public void pauseGame () {
		if (Time.timeScale > 0f) {
			gameStartBeforePause = gameStart;
		}
		gameStart = false;
		Time.timeScale = 0f;
		if (Paused != null) {
			Paused ();
		}
	}

	public void unpauseGame () {
		gameStart = gameStartBeforePause;
		Time.timeScale = 1f;
		Unpaused ();
	}

	public void switchSides () {
		if (myRival.player == 1) {
			myRival.player = 2;
			player2.player = 1;
			PlayerPrefs.SetInt ("P1shotDirection", -1);
		} else {
			myRival.player = 1;
			player2.player = 2;
			PlayerPrefs.SetInt ("P1shotDirection", 1);
		}
		SwitchSides ();
	}

	/// <summary>
	/// Clears the balls in play and sends the last shot again as a replay ball; EndReplay counts it
	/// out and brings the button back.
	/// </summary>
	public void replayShot () {
		if (ReplayShot != null) {
			ReplayShot ();
		}
		replayShotButton.SetActive (false);
		lastShooter.replayShot ();
	}

	public void nextQuarter () {
		quarter++;
		gameStart = true;
		NextQuarter ();
		StartGame ();
	}

	public void unlockCards () {
		UnlockCards ();
		hideGameOver ();
		menu.cardShop.SetActive (true);
	}

	/// <summary>
	/// MyRival is put back on the court first: Scoreboard.levelUp sends XP only while it is active.
	/// </summary>
	public void endGame () {
		gameStart = false;
		myRival.gameObject.SetActive (true);
		EndGame ();
		menu.gameOver ();
	}

	void ballReleased (int player) {
		ballsActive++;
		if (myRival.player == player) {
			lastShooter = myRival;
		} else {
			lastShooter = player2;
		}
	}

	void ballReturned (int player) {
		ballsActive--;
		checkEnd ();
	}

	void replayEnded (int number) {
		ballsActive--;
		replayShotButton.SetActive (true);
		checkEnd ();
	}

	void shotMissed (int player) {
		if (gameMode == GameMode.streak && gameStart) {
			gameEnding = true;
			gameStart = false;
		}
	}

	void clockExpired () {
		if (gameMode == GameMode.timed) {
			gameEnding = true;
		} else {
			periodEnding = true;
		}
		gameStart = false;
		checkEnd ();
	}

	void horseWon (bool player2Lost) {
		gameEnding = true;
		gameStart = false;
	}

	void trickShotSaved (int attempt) {
		endGame ();
	}

	/// <summary>
	/// In HORSE only the player whose turn it is stands on the court.
	/// </summary>
	void switchTurns (bool shotMade) {
		myRival.gameObject.SetActive (!myRival.gameObject.activeSelf);
		player2.gameObject.SetActive (!player2.gameObject.activeSelf);
	}

	/// <summary>
	/// A knockout period ends with EndPeriod; the fourth one ends the game, earlier ones wait for
	/// nextQuarter.
	/// </summary>
	void checkEnd () {
		if (ballsActive > 0) {
			return;
		}
		if (gameEnding) {
			gameEnding = false;
			endGame ();
		} else if (periodEnding) {
			periodEnding = false;
			EndPeriod ();
			if (quarter >= 4) {
				endGame ();
			}
		}
	}

	void onFire () {
		Debug.Log ("On fire");
	}

	void buzzerBeater () {
		Debug.Log ("Buzzer beater");
	}

	void gameWinner () {
		Debug.Log ("Game winner");
	}

	void tiedHighScore (int score) {
		Debug.Log ("Tied high score: " + score);
	}

	void newShot (bool shotMade) {
		Debug.Log ("New shot");
	}

	void challenge (bool shotMade) {
		Debug.Log ("Challenge");
	}

	void tutorialProgress (int step) {
		Debug.Log ("Tutorial step " + step);
	}
}
