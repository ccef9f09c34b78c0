/*
 * Switches the scene art between the menu, arena and winter looks when a game starts or ends, and
 * lets the menu cycle the saved location. The choice is held in bgNumber. Start loads it from the
 * background preference, cycleLocation changes and saves it, and startGame reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour {

    public GameManager gameManager;
    public AudioManager audioManager;

    public SpriteRenderer background;
    public Sprite menu;
    public Sprite arena;
    public Sprite winter;

    public SpriteRenderer scoreboard;
    public Sprite jumbotron;
    public Sprite winterScoreboard;

    public GameObject arenaRing;
    public GameObject pressTable;
    public GameObject jumboScreen;

    public GameObject snow;
    public GameObject treeLights;

    public Text locationText;

    /// <summary>
    /// 0 means the arena and 1 means winter; cycleLocation only ever produces these two values.
    /// </summary>
    private int bgNumber;

    private void OnEnable() {
        GameManager.StartGame += startGame;
        GameManager.QuitGame += quitGame;
    }

    private void OnDisable() {
        GameManager.StartGame -= startGame;
        GameManager.QuitGame -= quitGame;
    }

    /// <summary>
    /// Snow and lights begin off for the menu. Without a saved key, bgNumber stays 0 and the label
    /// keeps its scene text.
    /// </summary>
    private void Start() {
        snow.SetActive(false);
        treeLights.SetActive(false);
        if (PlayerPrefs.HasKey("background"))
        {
            bgNumber = PlayerPrefs.GetInt("background");
            if (bgNumber == 1)
                locationText.text = "WINTER";
        }
    }

    private void startGame() {
        if (bgNumber == 1) {
            background.sprite = winter;    
            scoreboard.sprite = winterScoreboard;
            snow.SetActive(true);
            treeLights.SetActive(true);

            arenaRing.SetActive(false);
            pressTable.SetActive(false);
            jumboScreen.SetActive(false);
        } else if (gameManager.gameMode != GameManager.GameMode.dailyChallenge) {
            background.sprite = arena;
            scoreboard.sprite = jumbotron;
        }
    }

    /// <summary>
    /// Undoes everything the winter branch of startGame changed, putting back the menu sprite and
    /// the arena props.
    /// </summary>
    private void quitGame() {
        background.sprite = menu;
        scoreboard.sprite = jumbotron;
        snow.SetActive(false);
        treeLights.SetActive(false);

        arenaRing.SetActive(true);
        pressTable.SetActive(true);
        jumboScreen.SetActive(true);
    }

    /// <summary>
    /// From 0, a click saves 1 and shows WINTER. From 1 (or any other value), it resets to 0, shows
    /// ARENA and deletes the key, so the key exists only while winter is chosen.
    /// </summary>
    public void cycleLocation () {
        audioManager.buttonClickSFX.Play();
        switch(bgNumber) {
            case 0:
                bgNumber += 1;
                locationText.text = "WINTER";
                PlayerPrefs.SetInt("background", bgNumber);
                break;
            default:
                bgNumber = 0;
                locationText.text = "ARENA";
                PlayerPrefs.DeleteKey("background");
                break;
        }
    }

}
