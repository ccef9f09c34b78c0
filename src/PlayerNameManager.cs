/*
 * Raises the static OnClicked event from a UI button and plays the click sound, but only when a
 * handler is subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameManager : MonoBehaviour {	

	public AudioManager audioManager;
	public delegate void ClickAction ();
	public static event ClickAction OnClicked;

	public void editPlayerName () {
		if (OnClicked != null) {
			OnClicked ();
			audioManager.buttonClickSFX.Play ();
		}
	}
}
