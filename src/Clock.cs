using UnityEngine;

/// <summary>
/// Counts seconds down in timed and knockout mode while the game runs, and raises clockHasExpired
/// once when it reaches 0. It restarts on every reset and every new quarter.
/// </summary>
public class Clock : MonoBehaviour {

	public delegate void ClockAction ();
	public static event ClockAction clockHasExpired;

	public GameManager gameManager;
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
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f) {
				timeLeft = 0f;
				expired = true;
				clockHasExpired ();
			}
		}
	}

	void restartClock () {
		timeLeft = seconds;
		expired = false;
	}
}
