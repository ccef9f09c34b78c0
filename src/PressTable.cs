/*
 * Shows and hides a table light and a table sign in response to static game events. The light
 * turns on when the clock expires and turns off on reset, next quarter or card unlock. The sign
 * appears on game start or unpause and hides on quit, pause or card unlock.
 */
using UnityEngine;

public class PressTable : MonoBehaviour
{
	public GameObject tableLight;
	public GameObject tableSign;

	void OnEnable()
	{
		// Each subscription here has a matching removal in OnDisable, so a disabled table does not
		// receive the static events.
		Clock.clockHasExpired += enableLight;
		GameManager.ResetGame += disableLight;
		GameManager.NextQuarter += disableLight;
		GameManager.StartGame += enableSign;
		GameManager.QuitGame += disableSign;
		GameManager.UnlockCards += disableSign;
		GameManager.UnlockCards += disableLight;
		GameManager.Paused += disableSign;
		GameManager.Unpaused += enableSign;
	}

	void OnDisable()
	{
		Clock.clockHasExpired -= enableLight;
		GameManager.ResetGame -= disableLight;
		GameManager.NextQuarter -= disableLight;
		GameManager.StartGame -= enableSign;
		GameManager.QuitGame -= disableSign;
		GameManager.UnlockCards -= disableSign;
		GameManager.UnlockCards -= disableLight;
		GameManager.Paused -= disableSign;
		GameManager.Unpaused -= enableSign;
	}

	void Start()
	{
		// Both start hidden until one of the subscribed events turns them on.
		tableLight.SetActive (false);
		tableSign.SetActive (false);
	}

	void enableLight()
	{
		tableLight.SetActive (true);
	}

	void disableLight()
	{
		tableLight.SetActive (false);
	}

	void enableSign()
	{
		tableSign.SetActive (true);
	}

	void disableSign()
	{
		tableSign.SetActive (false);
	}
}
