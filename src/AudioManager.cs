/*
 * Holds every game sound source and reacts to game, options and clock events. It switches between
 * menu and game music, mutes or restores volumes, and fades out the crowd loop. Handlers are added
 * in OnEnable and removed in OnDisable in matching pairs, so the component ignores events while it
 * is disabled. When the clock expires, the crowd waits 3 s, then Update lowers its volume from 0.5
 * to 0 over 3 s and stops it. ResetCrowd cancels that sequence, and other scripts such as
 * Basketball play the public sources directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
    
    public AudioSource buttonClickSFX;
    public AudioSource swishSFX;
    public AudioSource netSFX;
    public AudioSource frontRimSFX;
    public AudioSource backRimSFX;
    public AudioSource backboardSFX;
    public AudioSource bounceHighSFX;
    public AudioSource bounceMedSFX;
    public AudioSource bounceLowSFX;
    public AudioSource fireSFX;
    public AudioSource countdownSFX;
    public AudioSource buzzerSFX;
    public AudioSource whistleSFX;
    public AudioSource crowdCheer01SFX;
    public AudioSource crowdCheer02SFX;
    public AudioSource crowdAwwSFX;
    public AudioSource largeCrowd;
    public AudioSource xpSFX;
    public AudioSource levelUpSFX;
    public AudioSource creditSFX;
    public AudioSource lockedSFX;
    public AudioSource unlockSFX;
    public AudioSource equipSFX;
    public AudioSource unequipSFX;
    public AudioSource menuMusic;
    public AudioSource gameMusic;
    public AudioSource gameMusicWinter;

    /// <summary>
    /// Fade state read by Update. While isFading is set, currentTime counts up to fadeTime and
    /// fadeValue tracks the crowd volume; 0.5 is the crowd's full level throughout.
    /// </summary>
    private float currentTime;
    private bool isFading;
    private float fadeValue = 0.5f;
    private float fadeTime = 3f;

    void OnEnable () {
        GameManager.StartGame += MenuMusicOff;
        GameManager.QuitGame += MenuMusicOn;
        GameManager.ResetGame += ResetCrowd;
        GameManager.NextQuarter += ResetCrowd;

        GameOptions.Music += ToggleMusic;
        GameOptions.SFX += ToggleSFX;

        Clock.clockHasExpired += fadeCrowd;
    }

    void OnDisable () {
		GameManager.StartGame -= MenuMusicOff;
        GameManager.QuitGame -= MenuMusicOn;
        GameManager.ResetGame -= ResetCrowd;
        GameManager.NextQuarter -= ResetCrowd;
		
        GameOptions.Music -= ToggleMusic;
        GameOptions.SFX -= ToggleSFX;

        Clock.clockHasExpired -= fadeCrowd;
    }

    void Update () {
        if (isFading) {
            currentTime += Time.deltaTime;
            if (currentTime <= fadeTime) {
                // The fade falls from the 0.5 crowd level to 0 over the full fade time. With 3 s,
                // 0.75 s gives 0.375.
                fadeValue = 0.5f - 0.5f * (currentTime / fadeTime);
                largeCrowd.volume = fadeValue;
            } else {
                largeCrowd.Stop();
                largeCrowd.volume = 0.5f;
                fadeValue = 0.5f;
                isFading = false;
            }
        }
    }

    /// <summary>
    /// Fades only when effects are on (no SFXOff key) and the crowd is actually playing; otherwise
    /// the clock expiring leaves the crowd as it is.
    /// </summary>
    public void fadeCrowd () {
        if (!PlayerPrefs.HasKey("SFXOff")) {
            if (largeCrowd.isPlaying) {
                StartCoroutine(delayFade(3f));
            }
        }
    }

    /// <summary>
    /// The wait can be cancelled by StopAllCoroutines in ResetCrowd, which then keeps the fade from
    /// ever starting.
    /// </summary>
    IEnumerator delayFade (float seconds) {
        yield return new WaitForSeconds(seconds);
        startFade(3f);
    }

    /// <summary>
    /// Restarting currentTime at 0 makes each fade run its full length, even if an earlier one was
    /// under way.
    /// </summary>
    void startFade (float length) {
        isFading = true;
        currentTime = 0.0f;
        fadeTime = length;
    }

    /// <summary>
    /// Cancels a waiting or running fade, restores the level and plays the crowd again if the fade
    /// stopped it. With effects off the volume stays 0, so a reset or new quarter does not bring the
    /// crowd back.
    /// </summary>
    void ResetCrowd () {
        StopAllCoroutines();
        if (!PlayerPrefs.HasKey("SFXOff")) {
            largeCrowd.volume = 0.5f;
            fadeValue = 0.5f;
            currentTime = 0f;
            isFading = false;
            if (!largeCrowd.isPlaying)
                largeCrowd.Play();
        } else {
            largeCrowd.volume = 0f;
        }
    }

    /// <summary>
    /// Switches only when neither game track is playing, so a repeated StartGame does not restart
    /// the music. The winter track is chosen while the background key exists, which
    /// Background.cycleLocation writes for winter and deletes for the arena.
    /// </summary>
    void MenuMusicOff () {
        if (!gameMusic.isPlaying && !gameMusicWinter.isPlaying ) {
            menuMusic.Stop();
            if (PlayerPrefs.HasKey("background")){
                gameMusicWinter.Play();
            } else {
                gameMusic.Play();
            }
        }
    }

    /// <summary>
    /// Stops the game track that matches the current background key before the menu music comes
    /// back.
    /// </summary>
    void MenuMusicOn () {
        if (PlayerPrefs.HasKey("background"))
            gameMusicWinter.Stop();
        else
            gameMusic.Stop();
            
        menuMusic.Play();
    }

    /// <summary>
    /// Music is muted by volume, not stopped, so tracks keep running and become audible again when
    /// turned back on. Game tracks sit at half the menu level.
    /// </summary>
    void ToggleMusic (bool On) {
        if (On) {
            menuMusic.volume = 0.5f;
            gameMusic.volume = 0.25f;
            gameMusicWinter.volume = 0.25f;
        } else {
            menuMusic.volume = 0.0f;
            gameMusic.volume = 0.0f;
            gameMusicWinter.volume = 0.0f;
        }
    }

    /// <summary>
    /// Each effect gets its own fixed level when on and 0 when off. The crowd's 0.5 here matches
    /// the level the fade and ResetCrowd restore.
    /// </summary>
    void ToggleSFX (bool On) {
        if (On) {
            swishSFX.volume = 1.0f;
            netSFX.volume = 0.5f;
            frontRimSFX.volume = 0.5f;
            backRimSFX.volume = 0.25f;
            backboardSFX.volume = 0.25f; 
            bounceHighSFX.volume = 0.25f;
            bounceMedSFX.volume = 0.25f;
            bounceLowSFX.volume = 0.25f;
            fireSFX.volume = 0.5f;
            countdownSFX.volume = 0.25f;
            buzzerSFX.volume = 0.5f;
            whistleSFX.volume = 0.5f;
            crowdCheer01SFX.volume = 0.5f;
            crowdCheer02SFX.volume = 0.5f;
            crowdAwwSFX.volume = 0.5f;
            largeCrowd.volume = 0.5f;
            buttonClickSFX.volume = 1.0f;
            xpSFX.volume = 0.5f;
            levelUpSFX.volume = 1.0f;
            creditSFX.volume = 1.0f;
            lockedSFX.volume = 1.0f;
            unlockSFX.volume = 0.5f;
            equipSFX.volume = 0.5f;
            unequipSFX.volume = 1.0f;
        } else {
            buttonClickSFX.volume = 0.0f;
            swishSFX.volume = 0.0f;
            netSFX.volume = 0.0f;
            frontRimSFX.volume = 0.0f;
            backRimSFX.volume = 0.0f;
            backboardSFX.volume = 0.0f; 
            bounceHighSFX.volume = 0.0f;
            bounceMedSFX.volume = 0.0f;
            bounceLowSFX.volume = 0.0f;
            fireSFX.volume = 0.0f;
            countdownSFX.volume = 0.0f;
            buzzerSFX.volume = 0.0f;
            whistleSFX.volume = 0.0f;
            crowdCheer01SFX.volume = 0.0f;
            crowdCheer02SFX.volume = 0.0f;
            crowdAwwSFX.volume = 0.0f;
            largeCrowd.volume = 0.0f;
            xpSFX.volume = 0.0f;
            levelUpSFX.volume = 0.0f;
            creditSFX.volume = 0.0f;
            lockedSFX.volume = 0.0f;
            unlockSFX.volume = 0.0f;
            equipSFX.volume = 0.0f;
            unequipSFX.volume = 0.0f;
        }
    }

    /// <summary>
    /// A cheer that is already playing is left to finish, and the other clip starts so the two
    /// overlap. With neither playing, each clip has a roughly even chance.
    /// </summary>
    public void CrowdCheer () {
        if (crowdCheer01SFX.isPlaying) {
            crowdCheer02SFX.Play();
        } else if (crowdCheer02SFX.isPlaying) {
            crowdCheer01SFX.Play();
        } else if(Random.Range(0.0f, 1.0f) < 0.5f) {
            crowdCheer01SFX.Play();
        } else {
            crowdCheer02SFX.Play();
        }
    }
}
