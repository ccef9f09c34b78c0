using UnityEngine;

/// <summary>
/// The music and sound effect switches. Effects off is kept as the "SFXOff" key, which
/// AudioManager also tests; on deletes it.
/// </summary>
public class GameOptions : MonoBehaviour {

	public delegate void Option (bool on);
	public static event Option Music;
	public static event Option SFX;

	bool musicOn = true;

	void Start () {
		if (PlayerPrefs.HasKey ("SFXOff")) {
			SFX (false);
		}
	}

	public void toggleMusic () {
		musicOn = !musicOn;
		Music (musicOn);
	}

	public void toggleSFX () {
		if (PlayerPrefs.HasKey ("SFXOff")) {
			PlayerPrefs.DeleteKey ("SFXOff");
			SFX (true);
		} else {
			PlayerPrefs.SetInt ("SFXOff", 1);
			SFX (false);
		}
	}
}
