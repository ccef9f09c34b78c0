using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts seconds down in timed and knockout mode while the game runs, shows the seconds left
/// (rounded up), sounds the countdown as the last 5 s begin and the buzzer at 0, and raises
/// clockHasExpired once when it reaches 0. It restarts on every reset and every new quarter.
/// </summary>
public class Clock : MonoBehaviour {

	public delegate void ClockAction ();
	public static event ClockAction clockHasExpired;

	public GameManager gameManager;
	public AudioManager audioManager;
	public Text clockText;
	public float seconds = 60f;

	float timeLeft;
	bool expired = true;

	void OnEnable () {
		GameManager.ResetGame += restartClock;
		GameManager.NextQuarter += restartClock;
	}

	void OnDisable () {
		GameManager.ResetGame -= restartClock;
		GameManager.NextQuarter -= restartClock;
	}

	void Update () {
		if (gameManager.gameStart && !expired && (gameManager.gameMode == GameManager.GameMode.timed || gameManager.gameMode == GameManager.GameMode.knockout)) {
			float before = timeLeft;
			timeLeft -= Time.deltaTime;
			if (before > 5f && timeLeft <= 5f) {
				audioManager.countdownSFX.Play ();
			}
			if (timeLeft <= 0f) {
				timeLeft = 0f;
				expired = true;
				audioManager.buzzerSFX.Play ();
				clockHasExpired ();
			}
			showTime ();
		}
	}

	void restartClock () {
		timeLeft = seconds;
		expired = false;
		showTime ();
	}

	void showTime () {
		clockText.text = Mathf.CeilToInt (timeLeft).ToString ();
	}
}
