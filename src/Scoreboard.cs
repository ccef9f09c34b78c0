/*
 * Keeps score, shooting statistics, streak momentum and experience for a two-hoop basketball game
 * across its modes, driven mostly by static events from the ball, game manager, clock and sign-in
 * code that are hooked up in OnEnable, plus a few public button handlers. Each made, missed,
 * swished, banked or trick shot updates score fields and UI text according to
 * gameManager.gameMode, and a three-make streak fills a momentum bar and sets an on-fire flag that
 * raises point values. HORSE mode runs a set-and-match state machine shared by horseShotMade,
 * shotMissed, addLetter, proveShot and retryShot through shotMatch, provingShot and retryingShot.
 * At game end displayStats saves bests through saveHighScore and computes XP and career totals,
 * and levelUp, subscribed after it, hands the XP on. Bests reached while signed out are kept under
 * saved keys until RecoverHighScores posts them.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Every handler reads gameManager.gameMode to decide what a shot means, so gameManager,
/// audioManager and all UI references must be assigned in the Inspector before any event arrives.
/// </summary>
public class Scoreboard : MonoBehaviour
  {
	/// <summary>
	/// Raised with an achievement ID string when a shot earns an achievement: a buzzer beater,
	/// finishing the tutorial or a bounced trick shot.
	/// </summary>
	public delegate void Achievement( string achievementID );
	public static event Achievement unlockAchievement;

	/// <summary>
	/// Raised by saveHighScore and RecoverHighScores with a score and a leaderboard ID string; the
	/// posting itself is left to whatever listens.
	/// </summary>
	public delegate void Leaderboard( int highScore, string leaderboardID );
	public static event Leaderboard postHighScore;

	/// <summary>
	/// Raised once per game by levelUp with the XP collected in gainedXP.
	/// </summary>
	public delegate void IncreaseXP( int xp );
	public static event IncreaseXP AddXP;

	/// <summary>
	/// Shared signature for score milestones. NewHighScore and TiedHighScore carry the live score,
	/// TutorialProgress carries the tutorial step 1 to 3, and TrickShotAttempt and ResetRecording
	/// are raised with the fixed values 1 and 0.
	/// </summary>
	public delegate void ScoreboardEvent( int progress );
	public static event ScoreboardEvent NewHighScore;
	public static event ScoreboardEvent TiedHighScore;
	public static event ScoreboardEvent TutorialProgress;
	public static event ScoreboardEvent TrickShotAttempt;
	public static event ScoreboardEvent ResetRecording;

	/// <summary>
	/// Raised by displayStats with key and value pairs (score, high_score, mode) describing the
	/// finished game.
	/// </summary>
	public delegate void GameInfo( string key, object value );
	public static event GameInfo setMetaData;

	/// <summary>
	/// Shared signature for HORSE flow events. SwitchTurns(true) means a shot was just set and must
	/// be matched. P1Victory's flag is true when player 1 won and false when player 2 won. NewShot
	/// and Challenge are only raised with false.
	/// </summary>
	public delegate void Horse( bool shotMade );
	public static event Horse SwitchTurns;
	public static event Horse P1Victory;
	public static event Horse NewShot;
	public static event Horse Challenge;

	/// <summary>
	/// Parameterless signals: a player reaching three straight makes, a basket scored after the
	/// clock expired, and a HORSE game won by a proved challenge shot.
	/// </summary>
	public delegate void BigShots();
	public static event BigShots OnFire;
	public static event BigShots BuzzerBeater;
	public static event BigShots GameWinner;

    public GameManager gameManager;
    public AudioManager audioManager;
    /// <summary>
    /// In streak, timed and trick-shot modes P2ScoreText shows the live score and P1ScoreText the
    /// best score; in knockout each shows its own player's score; in HORSE each holds that player's
    /// letters.
    /// </summary>
    public Text P1ScoreText;
    public Text P1FGAText;
    public Text P1FGMText;
    public Text P1FGPText;
    public Text P2ScoreText;
    public Text P2FGAText;
    public Text P2FGMText;
    public Text P2FGPText;
    /// <summary>
    /// Per-period counterparts, written by displayQrtStats each time a period ends.
    /// </summary>
    public Text P1QtrFGAText;
    public Text P1QtrFGMText;
    public Text P1QtrFGPText;    
    public Text P2QtrFGAText;
    public Text P2QtrFGMText;
    public Text P2QtrFGPText;
    /// <summary>
    /// End-of-game summary texts, written by displayStats for the side picked by the
    /// P1shotDirection preference.
    /// </summary>
    public Text scoreText;
    public Text bestScoreText;
    public Text timedFGMText;
    public Text timedFGAText;
    public Text timedFGPText;
    public Text earnedXPText;
    /// <summary>
    /// Scores use the Anti-Cheat Toolkit's obscured types, which keep the value masked in memory
    /// while behaving like an int. Trick-shot mode accumulates into P2Score only.
    /// </summary>
    [HideInInspector] public ObscuredInt P1Score = 0;
    [HideInInspector] public ObscuredInt P2Score = 0;
    /// <summary>
    /// XP earned this game; built up by the shot handlers and displayStats, then sent and zeroed by
    /// levelUp.
    /// </summary>
    ObscuredInt gainedXP = 0;
    /// <summary>
    /// Set by fasterXP at game start; when true the XP divisors shrink and the caps rise, e.g.
    /// trick-shot XP becomes score / 2 capped at 25 instead of score / 5 capped at 15.
    /// </summary>
    ObscuredBool moneyballEquipped = false;
    /// <summary>
    /// Shot counts are floats so that FGM / FGA in displayStats divides as floats without a cast: 7
    /// / 10 gives 0.7, not 0.
    /// </summary>
    float P1FGA;
    float P1FGM;
    float P2FGA;
    float P2FGM;
    /// <summary>
    /// Per-period counts, zeroed by displayQrtStats after each display and by resetScore.
    /// </summary>
    float P1QtrFGA;
    float P1QtrFGM;
    float P2QtrFGA;
    float P2QtrFGM;
    /// <summary>
    /// Consecutive makes. The momentum bar's X scale is this value / 3, which is float division, so
    /// 1 gives about 0.33 and 2 about 0.67 of full width; reaching 3 sets the on-fire flag.
    /// </summary>
    float P1Streak;
    float P2Streak;
    /// <summary>
    /// Scratch copies of the PlayerPrefs career totals, read, increased and written back in
    /// displayStats.
    /// </summary>
    float careerFGM;
    float careerFGA;
    int careerPoints;
    int careerWins;
    int careerLosses;
    /// <summary>
    /// Personal bests, loaded from ObscuredPrefs in Start and raised by saveHighScore;
    /// bestKnockoutWin is the largest knockout winning margin.
    /// </summary>
    ObscuredInt bestStreak = 0;
    ObscuredInt bestTimed = 0;
    ObscuredInt bestTrickShot = 0;
    ObscuredInt bestKnockout = 0;
    ObscuredInt bestKnockoutWin = 0;
    /// <summary>
    /// Tutorial step counter (0, 1, 2), advanced only by P2HoopShotMade and cleared by resetScore.
    /// </summary>
    int tutorialBaskets;
    /// <summary>
    /// Set on a third straight make and cleared when that player's streak is reset. P1OnFire raises
    /// hoop-one baskets from 1 to 2 points in timed mode and from 2 to 3 in knockout; P2OnFire does
    /// the same for hoop two.
    /// </summary>
    [HideInInspector] public bool P1OnFire;
    [HideInInspector] public bool P2OnFire;
    /// <summary>
    /// Timed-mode handlers check it so the new-best sound and event fire once per game; streak mode
    /// instead fires at exactly best + 1. Cleared by resetScore and by a trick-shot retry.
    /// </summary>
    [HideInInspector] public bool newHighScore;
    /// <summary>
    /// The HORSE shot to be matched: its hoop and the swish, bank, rainbow and bounce flags
    /// recorded by horseShotMade when the shot was set.
    /// </summary>
    int hoopMade;
    bool swish;
    bool bank;
    bool rainbow;
    bool bounce;
    /// <summary>
    /// Set when the clock runs out, so baskets counted after that get the buzzer-beater bonus;
    /// cleared at game start and on reset.
    /// </summary>
    bool clockExpired;
    /// <summary>
    /// HORSE state: pigMode shortens the word; P1ShotChallenge and P2ShotChallenge are set by
    /// addLetter when that player reaches the final letter; provingShot and retryingShot mark which
    /// challenge shot is being taken.
    /// </summary>
    [HideInInspector] public bool pigMode;
    [HideInInspector] public bool P1ShotChallenge;
    [HideInInspector] public bool P2ShotChallenge;
    [HideInInspector] public bool retryingShot;
    [HideInInspector] public bool provingShot;
    public Text horseModeText;
    public GameObject horseChallengeMenu;
    public GameObject trickShotMenu;
    /// <summary>
    /// True while a HORSE shot has been set and the other player must match it; also reused as the
    /// comparison result while a challenge shot is judged.
    /// </summary>
    [HideInInspector] public bool shotMatch;
    /// <summary>
    /// Momentum bars: X scale is streak / 3, full width and red when on fire, yellow otherwise.
    /// </summary>
    public Image P1MomentumBar;
    public Image P2MomentumBar;
    public Text P1MomentumText;
    public Text P2MomentumText;


      /// <summary>
      /// Subscribes every handler to its static event. displayStats is added to EndGame before
      /// levelUp, and a multicast delegate calls handlers in subscription order, so the XP is
      /// computed before it is sent.
      /// </summary>
      private void OnEnable()
   	{
      Basketball.P1HoopShotMade += P1HoopShotMade;
      Basketball.P2HoopShotMade += P2HoopShotMade;
      Basketball.ShotMissed += shotMissed;
      Basketball.ShotSwished += shotSwished;
      Basketball.ShotBanked += shotBanked;
      Basketball.ShotRainbow += shotRainbow;
      Basketball.HorseShotMade += horseShotMade;
      Basketball.TrickShotMade += trickShotMade;
      GameManager.StartGame += fasterXP;
      GameManager.ResetGame += resetScore;
      GameManager.EndGame += displayStats;
      GameManager.EndGame += levelUp;
      GameManager.EndPeriod += displayQrtStats;
      GameManager.SwitchSides += updateScoreboard;
      Clock.clockHasExpired += ClockExpired;
      GooglePlayFunctions.signedIn += RecoverHighScores;
   	}


   	/// <summary>
   	/// Removes exactly the handlers added in OnEnable; otherwise the static events would keep
   	/// calling this component after it is disabled or destroyed.
   	/// </summary>
   	private void OnDisable()
   	{
      Basketball.P1HoopShotMade -= P1HoopShotMade;
      Basketball.P2HoopShotMade -= P2HoopShotMade;
      Basketball.ShotMissed -= shotMissed;
      Basketball.ShotSwished -= shotSwished;
      Basketball.ShotBanked -= shotBanked;
      Basketball.ShotRainbow -= shotRainbow;
      Basketball.HorseShotMade -= horseShotMade;
      Basketball.TrickShotMade -= trickShotMade;
      GameManager.StartGame -= fasterXP;
      GameManager.ResetGame -= resetScore;
      GameManager.EndGame -= displayStats;
      GameManager.EndGame -= levelUp;
      GameManager.EndPeriod -= displayQrtStats;
      GameManager.SwitchSides -= updateScoreboard;
      Clock.clockHasExpired -= ClockExpired;
      GooglePlayFunctions.signedIn -= RecoverHighScores;
   	}


   	/// <summary>
   	/// Hides both popup menus and loads each stored personal best. A missing key leaves that best
   	/// at 0, so any later score above 0 becomes the new best in saveHighScore.
   	/// </summary>
   	void Start()
   	{
   		horseChallengeMenu.SetActive(false);
      trickShotMenu.SetActive(false);

      if (ObscuredPrefs.HasKey("bestStreak"))
      {
        bestStreak = ObscuredPrefs.GetInt("bestStreak");
      }
      if (ObscuredPrefs.HasKey("bestTimed"))
      {
        bestTimed = ObscuredPrefs.GetInt("bestTimed");
      }
      if (ObscuredPrefs.HasKey("bestTrickShot"))
      {
        bestTrickShot = ObscuredPrefs.GetInt("bestTrickShot");
      }
      if (ObscuredPrefs.HasKey("bestKnockout"))
      {
        bestKnockout = ObscuredPrefs.GetInt("bestKnockout");
      }
      if (ObscuredPrefs.HasKey("bestKnockoutWin"))
      {
        bestKnockoutWin = ObscuredPrefs.GetInt("bestKnockoutWin");
      }
   	}


    /// <summary>
    /// Handles a basket in hoop one. The hoop decides which score rises, while in timed and
    /// knockout modes the player argument names the shooter whose streak and shooting counts
    /// change. A player-2 basket here still raises P1Score, but it counts as a player-2 attempt
    /// without a make and breaks player 2's streak.
    /// </summary>
    void P1HoopShotMade( int player )
    {
      // Streak mode: each basket is one point, shown in P2ScoreText while P1ScoreText holds the
      // best. Only the first basket of a game is worth 1 XP.
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        P1Score++;
        P2ScoreText.text = P1Score.ToString();
        P1FGA++;
        P1FGM++;
        if ( P1Score == 1 )
        {
          gainedXP++;
        }
        if ( gameManager.gameMode == GameManager.GameMode.streak )
        {
          // Worked example with a best of 5: the fifth basket raises TiedHighScore; the sixth
          // plays the level-up sound and raises NewHighScore; the sixth and every later basket
          // copy the live score into the best display.
          if ( P1Score == bestStreak )
          {
            TiedHighScore( P1Score );
          }
          else if ( P1Score > bestStreak )
          {
            if ( P1Score == bestStreak + 1 )
            {
              audioManager.levelUpSFX.Play();
              newHighScore = true;
              NewHighScore( P1Score );
            }
            P1ScoreText.text = P2ScoreText.text;
          }
        }
        audioManager.CrowdCheer();
      }


      else if ( gameManager.gameMode == GameManager.GameMode.timed || gameManager.gameMode == GameManager.GameMode.knockout )
      {
        if ( P1OnFire )
        {
          if ( gameManager.gameMode == GameManager.GameMode.timed )
          {
            P1Score += 2;
            if ( clockExpired )
            {
              P1Score++;
              gainedXP++;
              BuzzerBeater();
              unlockAchievement( "ACHIEVEMENT_BUZZER_BEATER_ID" );
            }
            P2ScoreText.text = P1Score.ToString();
          }
          else if ( gameManager.gameMode == GameManager.GameMode.knockout )
          {
            P1Score += 3;
            if ( clockExpired )
            {
              BuzzerBeater();
            }
            P1ScoreText.text = P1Score.ToString();
          }
        }
        else
        {
          if ( gameManager.gameMode == GameManager.GameMode.timed )
          {
            P1Score++;
            if ( clockExpired )
            {
              P1Score++;
              gainedXP++;
              BuzzerBeater();
              unlockAchievement( "ACHIEVEMENT_BUZZER_BEATER_ID" );
            }
            P2ScoreText.text = P1Score.ToString();
          }
          else if ( gameManager.gameMode == GameManager.GameMode.knockout )
          {
            P1Score += 2;
            if ( clockExpired )
            {
              BuzzerBeater();
            }
            P1ScoreText.text = P1Score.ToString();
          }
        }
        // The shooter's streak grows; the third straight make fills the bar, turns it red, raises
        // OnFire and plays the fire sound. Later makes leave the bar alone because only values
        // below and equal to 3 are handled.
        if ( player == 1 )
        {
          P1Streak++;
          P1FGA++;
          P1FGM++;
          P1QtrFGA++;
          P1QtrFGM++;
          if ( P1Streak < 3 )
          {
            P1MomentumBar.transform.localScale = new Vector3( P1Streak / 3, 1, 1 );
          }
          else if ( P1Streak == 3 )
          {
            P1OnFire = true;
            P1MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
            P1MomentumBar.color = Color.red;
            OnFire();
            audioManager.fireSFX.Play();
          }
          // The timed best check runs here only for a player-1 shot: once the live score passes
          // bestTimed, the level-up sound and event fire once and the best display follows the
          // live score.
          if ( gameManager.gameMode == GameManager.GameMode.timed )
          {
            if ( P1Score > bestTimed )
            {
              if ( !newHighScore)
              {
                audioManager.levelUpSFX.Play();
                newHighScore = true;
                NewHighScore( P1Score );
              }
              P1ScoreText.text = P1Score.ToString();
            }
          }
        }
        else if ( player == 2 )
        {
          P2Streak = 0;
          P2FGA++;
          P2QtrFGA++;
          if ( P2OnFire )
          {
            P2OnFire = false;
            P2MomentumBar.color = Color.yellow;
          }
          P2MomentumBar.transform.localScale = new Vector3( P2Streak / 3, 1, 1 );
        }
        if ( clockExpired )
        {          
          audioManager.CrowdCheer();
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.tutorial )
      {
        if ( gameManager.gameStart )
        {
          if ( tutorialBaskets == 2 )
          {
            TutorialProgress( 3 );
            unlockAchievement( "ACHIEVEMENT_TUTORIAL_ID" );
          }
        }
      }
    }

    /// <summary>
    /// Mirror of P1HoopShotMade for hoop two: raises P2Score, moves player 2's streak when player 2
    /// shot and breaks player 1's when player 1 shot. Unlike the hoop-one handler, its timed best
    /// check runs for either shooter, and in tutorial mode it is the handler that advances the
    /// tutorial steps.
    /// </summary>
    void P2HoopShotMade( int player )
    {
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        P2Score++;
        P2ScoreText.text = P2Score.ToString();
        P2FGA++;
        P2FGM++;
        if ( P2Score == 1 )
        {
          gainedXP++;
        }
        if ( gameManager.gameMode == GameManager.GameMode.streak )
        {
          if ( P2Score == bestStreak )
          {
            TiedHighScore( P2Score );
          }
          else if ( P2Score > bestStreak )
          {
            if ( P2Score == bestStreak + 1 )
            {
              audioManager.levelUpSFX.Play();
              newHighScore = true;
              NewHighScore( P2Score );
            }
            P1ScoreText.text = P2ScoreText.text;
          }
        }
        audioManager.CrowdCheer();
      }


      else if ( gameManager.gameMode == GameManager.GameMode.timed || gameManager.gameMode == GameManager.GameMode.knockout )
      {
        // Same point table as hoop one: timed 1, or 2 on fire, with the buzzer bonus after expiry;
        // knockout 2, or 3 on fire. The score text is written once after either branch.
        if ( P2OnFire )
        {
          if ( gameManager.gameMode == GameManager.GameMode.timed )
          {
            P2Score += 2;
            if ( clockExpired )
            {
              P2Score++;
              gainedXP++;
              BuzzerBeater();
              unlockAchievement( "ACHIEVEMENT_BUZZER_BEATER_ID" );
            }
          }
          else if ( gameManager.gameMode == GameManager.GameMode.knockout )
          {
            P2Score += 3;
            if ( clockExpired )
            {
              BuzzerBeater();
            }
          }
          P2ScoreText.text = P2Score.ToString();
        }
        else
        {
          if ( gameManager.gameMode == GameManager.GameMode.timed )
          {
            P2Score++;
            if ( clockExpired )
            {
              P2Score++;
              gainedXP++;
              BuzzerBeater();
              unlockAchievement( "ACHIEVEMENT_BUZZER_BEATER_ID" );
            }
          }
          else if ( gameManager.gameMode == GameManager.GameMode.knockout )
          {
            P2Score += 2;
            if ( clockExpired )
            {
              BuzzerBeater();
            }
          }
          P2ScoreText.text = P2Score.ToString();
        }
        // A player-1 shot in hoop two counts as an attempt without a make for player 1, clearing
        // fire and emptying the bar.
        if ( player == 1 )
        {
          P1Streak = 0;
          P1FGA++;
          P1QtrFGA++;
          if ( P1OnFire )
          {
            P1OnFire = false;
            P1MomentumBar.color = Color.yellow;
          }
          P1MomentumBar.transform.localScale = new Vector3( P1Streak / 3, 1, 1 );
        }
        else if ( player == 2 )
        {
          P2Streak++;
          P2FGA++;
          P2FGM++;
          P2QtrFGA++;
          P2QtrFGM++;
          if ( P2Streak < 3 )
          {
            P2MomentumBar.transform.localScale = new Vector3( P2Streak / 3, 1, 1 );
          }
          else if ( P2Streak == 3 )
          {
            P2OnFire = true;
            P2MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
            P2MomentumBar.color = Color.red;
            OnFire();
            audioManager.fireSFX.Play();
          }
        }
        // The timed best check for hoop two runs whichever player shot, using the same
        // once-per-game flag.
        if ( gameManager.gameMode == GameManager.GameMode.timed )
        {
          if ( P2Score > bestTimed )
          {
            if ( !newHighScore)
            {
              audioManager.levelUpSFX.Play();
              newHighScore = true;
              NewHighScore( P2Score );
            }
            P1ScoreText.text = P2ScoreText.text;
          }
        }
        if ( clockExpired )
        {
          audioManager.CrowdCheer();
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.tutorial )
      {
        if ( gameManager.gameStart )
        {
          if ( gameManager.myRival.freeAim && tutorialBaskets == 0 )
          {
            tutorialBaskets++;
            gameManager.myRival.freeAim = false;
            TutorialProgress( 1 );
            gameManager.menu.tutorialScreen.SetActive( true );
            gameManager.menu.showTutorial();
          }
          else if ( !gameManager.myRival.freeAim && tutorialBaskets == 1 )
          {
            tutorialBaskets++;
            TutorialProgress( 2 );
            gameManager.menu.tutorialScreen.SetActive( true );
            gameManager.menu.showMovementTutorial();
          }
          else if ( tutorialBaskets == 2 )
          {
            TutorialProgress( 3 );
          }
        }
      }
    }
    
    /// <summary>
    /// Handles a made shot together with its hoop and its swish, bank, rainbow and bounce flags.
    /// Streak mode uses only the swish flag to drive momentum. HORSE mode compares the shot with
    /// the recorded one to set shots, hand out letters and settle challenge shots, then credits the
    /// shooter's make and streak.
    /// </summary>
    void horseShotMade( int player, int hoop, bool swished, bool banked, bool rainbowed, bool bounced )
    {
      // Streak mode: only swishes build momentum, and any other make resets that player's streak,
      // fire and bar to empty.
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        if ( swished )
        {
          if ( player == 1 )
          {
            P1Streak++;
            if ( P1Streak < 3 )
            {
              P1MomentumBar.transform.localScale = new Vector3( P1Streak / 3, 1, 1 );
            }
            else if ( P1Streak == 3 )
            {
              P1OnFire = true;
              P1MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
              P1MomentumBar.color = Color.red;
              OnFire();
              audioManager.fireSFX.Play();
            }
          }
          else
          {
            P2Streak++;
            if ( P2Streak < 3 )
            {
              P2MomentumBar.transform.localScale = new Vector3( P2Streak / 3, 1, 1 );
            }
            else if ( P2Streak == 3 )
            {
              P2OnFire = true;
              P2MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
              P2MomentumBar.color = Color.red;
              OnFire();
              audioManager.fireSFX.Play();
            }
          }
        }
        else if ( player == 1 )
        {
          P1Streak = 0;
          if ( P1OnFire )
          {
            P1OnFire = false;
            P1MomentumBar.color = Color.yellow;
          }
          P1MomentumBar.transform.localScale = new Vector3( 0, 1, 1 );
        }
        else if ( player == 2 )
        {
          P2Streak = 0;
          if ( P2OnFire )
          {
            P2OnFire = false;
            P2MomentumBar.color = Color.yellow;
          }
          P2MomentumBar.transform.localScale = new Vector3( 0, 1, 1 );
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.horse )
      {
        // Hides the move button while the shot is judged; the outcomes that continue play turn it
        // back on.
        gameManager.moveButton.SetActive( false );

        // Challenge shot after the final letter. The hoop must match and every feature the
        // recorded shot had must be present, while features the recorded shot lacked are ignored.
        // Example: a recorded bank in hoop 2 is matched by a swished bank in hoop 2 but not by a
        // swish without the bank.
        if ( provingShot || retryingShot )
        {
          shotMatch = true;
          if ( hoop != hoopMade )
          {
            shotMatch = false;
          }

          if ( swish )
          {
            if ( !swished )
            {
              shotMatch = false;
            }
          }

          if ( bank )
          {
            if ( !banked )
            {
              shotMatch = false;
            }
          }

          if ( rainbow )
          {
            if ( !rainbowed )
            {
              shotMatch = false;
            }
          }

          if ( bounce )
          {
            if ( !bounced )
            {
              shotMatch = false;
            }
          }

          // Proving: a match ends the game, writing the full word into the opponent's text and
          // calling P1Victory with whether player 1 was the shooter; a failed proof plays the
          // groan and play continues with a new shot.
          if ( provingShot )
          {
            if ( shotMatch )
            {
              if ( player == 1 )
              {
                if ( pigMode )
                {
                  P2ScoreText.text = "PIG";
                }
                else
                {
                  P2ScoreText.text = "RSE";
                }
                P1Victory(true);
              }
              else if ( player == 2 )
              {
                if ( pigMode )
                {
                  P1ScoreText.text = "PIG";
                }
                else
                {
                  P1ScoreText.text = "RSE";
                }
                P1Victory(false);
              }
              audioManager.CrowdCheer();
              GameWinner();
            }
            else
            {
              if ( player == 1 )
              {
                gameManager.moveButton.SetActive( true );
              }
              else if ( player == 2 )
              {
                gameManager.moveButton.SetActive( true );
              }
              audioManager.crowdAwwSFX.Play();
              NewShot( false );
            }
            provingShot = false;
          }

          else if ( retryingShot )
          {
            if ( shotMatch )
            {
              if ( player == 1 )
              {
                gameManager.moveButton.SetActive( true );
                SwitchTurns( false );
              }
              else if ( player == 2 )
              {
                gameManager.moveButton.SetActive( true );
                SwitchTurns( false );
              }
              audioManager.CrowdCheer();
            }
            else
            {
              if ( player == 1 )
              {
                if ( pigMode )
                {
                  P1ScoreText.text = "PIG";
                }
                else
                {
                  P1ScoreText.text = "RSE";
                }
                P1Victory(false);
              }
              else if ( player == 2 )
              {
                if ( pigMode )
                {
                  P2ScoreText.text = "PIG";
                }
                else
                {
                  P2ScoreText.text = "RSE";
                }
                P1Victory(true);
              }
              audioManager.crowdAwwSFX.Play();
            }
            retryingShot = false;
          }
          // Both challenge outcomes clear the set shot, hide the replay button and set
          // Time.timeScale back to 1, normal speed.
          shotMatch = false;
          gameManager.replayShotButton.SetActive( false );
          Time.timeScale = 1.0f;
        }

        else
        {
          if ( !shotMatch )
          {
            hoopMade = hoop;
            swish = swished;
            bank = banked;
            rainbow = rainbowed;
            bounce = bounced;
            gameManager.replayShotButton.SetActive(true);
            shotMatch = true;
            SwitchTurns( true );
            audioManager.CrowdCheer();
          }

          else if ( shotMatch )
          {
            if ( hoop != hoopMade )
            {
              shotMatch = false;
              addLetter( player );
            }
            else if ( swish && !swished )
            {
              shotMatch = false;
              addLetter( player );
            }
            else if ( bank && !banked )
            {
              shotMatch = false;
              addLetter( player );
            }
            else if ( rainbow && !rainbowed )
            {
              shotMatch = false;
              addLetter( player );
            }
            else if ( bounce && !bounced )
            {
              shotMatch = false;
              addLetter( player );
            }

            // A failed match by a player whose final letter has been reached opens the challenge
            // menu and stops play (gameStart false, pause button hidden); otherwise a new shot
            // starts. In every case the set shot is cleared below.
            if ( !shotMatch )
            {
              if ( player == 1 && P1ShotChallenge )
              {
                gameManager.gameStart = false;
                horseChallengeMenu.SetActive(true);
                gameManager.menu.pauseButton.SetActive(false);
                Challenge( false );
              }
              else if ( player == 2 && P2ShotChallenge )
              {
                gameManager.gameStart = false;
                horseChallengeMenu.SetActive(true);
                gameManager.menu.pauseButton.SetActive(false);
                Challenge( false );
              }
              else
              {
                gameManager.moveButton.SetActive( true );
                NewShot( false );
              }
              audioManager.crowdAwwSFX.Play();
            }
            else
            {
              gameManager.moveButton.SetActive( true );
              audioManager.CrowdCheer();
              NewShot( false );
            }
            shotMatch = false;
            gameManager.replayShotButton.SetActive(false);
          }
        }

        // Every HORSE make, whether it set, matched or challenged a shot, then adds to the
        // shooter's makes and momentum.
        if ( player == 1 )
        {
          P1Streak++;
          P1FGA++;
          P1FGM++;
          if ( P1Streak < 3 )
          {
            P1MomentumBar.transform.localScale = new Vector3( P1Streak / 3, 1, 1 );
          }
          else if ( P1Streak == 3 )
          {
            P1OnFire = true;
            P1MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
            P1MomentumBar.color = Color.red;
            OnFire();
            audioManager.fireSFX.Play();
          }
        }
        else if ( player == 2 )
        {
          P2Streak++;
          P2FGA++;
          P2FGM++;
          if ( P2Streak < 3 )
          {
            P2MomentumBar.transform.localScale = new Vector3( P2Streak / 3, 1, 1 );
          }
          else if ( P2Streak == 3 )
          {
            P2OnFire = true;
            P2MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
            P2MomentumBar.color = Color.red;
            OnFire();
            audioManager.fireSFX.Play();
          }
        }
      }
    }
  
  /// <summary>
  /// Scores a trick shot into P2Score from its direction (1 or -1), hoop, distance, height and
  /// flags, then sets XP, momentum and the best check and stops play on the trick-shot menu. Points
  /// are added on top of the current P2Score, which resetScore and retryShot zero. The steps depend
  /// on their order: flat points first, then multipliers, then the flat override of system 5.
  /// </summary>
  void trickShotMade( int player, int direction, int hoop, bool swished, bool banked, bool rainbow, bool bounced, bool hitOtherHoop, bool hitWall, float height, float distance )
  {
    if ( gameManager.gameMode == GameManager.GameMode.trickshot )
    {
      gameManager.moveButton.SetActive( false );

      // Calculate your shot score
      // If your shot is close and bounces on the other hoop to score, then you play on another scoring system (Scoring System #3)
      // If your shot is far and lands in the other hoop, here you play another system as well (Scoring System #4)

      // Scoring System #1 - Calculate your base score
      if ( direction == 1 && hoop == 1 && distance >= 7.3f ) // 3 Point Far Shot The Hard Way
      {
        P2Score = P2Score + 3;
      }
      else if ( direction == -1 && hoop == 2 && distance >= 7.3f ) // 3 Point Far Shot The Hard Way
      {
        P2Score = P2Score + 3;
      }
      else if ( direction == 1 && hoop == 2 && distance <= 8.5f && distance >= 7.3f && hitOtherHoop ) // 3 Point Far Shot The Hard Way
      {
        P2Score = P2Score + 3;
      }
      else if ( direction == -1 && hoop == 1 && distance <= 8.5f && distance >= 7.3f && hitOtherHoop ) // 3 Point Far Shot The Hard Way
      {
        P2Score = P2Score + 3;        
      }
      else if ( direction == 1 && hoop == 1 && distance < 7.3 ) // 2 Point Close Shot The Hard Way
      {
        P2Score = P2Score + 2;
      }
      else if ( direction == -1 && hoop == 2 && distance < 7.3 ) // 2 Point Close Shot The Hard Way
      {
        P2Score = P2Score + 2;
      }
      else if ( direction == 1 && hoop == 2 && distance < 7.3f && hitOtherHoop ) // 2 Point Close Shot The Hard Way
      {
        P2Score = P2Score + 2;
      }
      else if ( direction == -1 && hoop == 1 && distance < 7.3f && hitOtherHoop ) // 2 Point Close Shot The Hard Way
      {
        P2Score = P2Score + 2;
      }
      else if ( hitWall ) // 3 Point Crazy Far Shot - Hit the Wall
      {
        P2Score = P2Score + 3;
      }

      // Scoring System #1 Exceptions
      if ( swished )
      {
        P2Score = P2Score + 3;
      }
      if ( banked )
      {
        P2Score = P2Score + 2;
      }
      if ( height > 5 )
      {
        P2Score = P2Score + (int)height;
      }

      // Scoring System #2 - Calculate shot multiplier
      if ( direction == 1 && hoop == 2 && distance > 8.5f ) // Far Shot to Far Hoop Multiplier
      {
        P2Score = P2Score + 4;
      }
      else if ( direction == -1 && hoop == 1 && distance > 8.5f ) // Far Shot to Far Hoop Multiplier
      {
        P2Score = P2Score + 4;
      }
      else if ( direction == 1 && hoop == 1 && distance > 8.5f ) // Far Shot to Close Hoop Multiplier
      {
        P2Score = P2Score + 2;
      }
      else if ( direction == -1 && hoop == 2 && distance > 8.5f ) // Far Shot to Close Hoop Multiplier
      {
        P2Score = P2Score + 2;
      }

      // Scoring System #2 Exceptions
      if ( direction == 1 && hoop == 2 && hitOtherHoop )
      {
        P2Score = P2Score * 3;
      }
      else if ( direction == -1 && hoop == 1 && hitOtherHoop )
      {
        P2Score = P2Score * 3;
      }
      if ( bounced )
      {
        P2Score = P2Score * 2;
      }

      // Scoring System #3 - Bounce Shot Multiplier
      if ( direction == 1 && hoop == 1 && hitOtherHoop )
      {
        P2Score = P2Score * 4;
      }
      else if ( direction == -1 && hoop == 2 && hitOtherHoop )
      {
        P2Score = P2Score * 4;
      }

      // Scoring System #4 - Wall Shot Multiplier
      if ( hitWall )
      {
        P2Score = P2Score * 5;
      }

      // Scoring System #5 - Not Far Enough Shot and hit the regular hoop
      if ( direction == 1 && hoop == 2 && distance <= 8.5f && !hitOtherHoop && !hitWall )
      {
        P2Score = 2;
      }
      else if ( direction == -1 && hoop == 1 && distance <= 8.5f && !hitOtherHoop && !hitWall )
      {
        P2Score = 2;
      }
      else if ( direction == 1 && hoop == 1 && distance < 0.2f && !hitOtherHoop && !hitWall )
      {
        P2Score = 2;
      }
      else if ( direction == -1 && hoop == 2 && distance < 0.2f && !hitOtherHoop && !hitWall )
      {
        P2Score = 2;
      }

      // Scores of 1000 or more drop the font from 48 to 35 so four digits fit.
      P2ScoreText.text = P2Score.ToString();
      if ( P2Score >= 1000 )
      {
        P2ScoreText.fontSize = 35;
      }
      else
      {
        P2ScoreText.fontSize = 48;
      }

      // Trick-shot XP replaces any earlier value rather than adding to it: score / 2 capped at 25
      // with the moneyball, otherwise score / 5 with a floor of 1 and a cap of 15. For the
      // 12-point example that is 6 or 2.
      if ( moneyballEquipped )
      {
        gainedXP = P2Score / 2;
        if ( gainedXP > 25 )
        {
          gainedXP = 25;
        }
      }
      else
      {
        gainedXP = P2Score / 5;
        if ( gainedXP == 0 )
        {
          gainedXP = 1;
        }
        else if ( gainedXP > 15 )
        {
          gainedXP = 15;
        }
      }

      if ( player == 1 )
      {
        P1Streak++;
        P1FGA++;
        P1FGM++;
        if ( P1Streak < 3 )
        {
          P1MomentumBar.transform.localScale = new Vector3( P1Streak / 3, 1, 1 );
        }
        else if ( P1Streak == 3 )
        {
          P1OnFire = true;
          P1MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
          P1MomentumBar.color = Color.red;
          OnFire();
          audioManager.fireSFX.Play();
        }
      }
      else if ( player == 2 )
      {
        P2Streak++;
        P2FGA++;
        P2FGM++;
        if ( P2Streak < 3 )
        {
          P2MomentumBar.transform.localScale = new Vector3( P2Streak / 3, 1, 1 );
        }
        else if ( P2Streak == 3 )
        {
          P2OnFire = true;
          P2MomentumBar.transform.localScale = new Vector3( 1, 1, 1 );
          P2MomentumBar.color = Color.red;
          OnFire();
          audioManager.fireSFX.Play();
        }
      }
      // A score above the stored best plays the level-up sound and raises NewHighScore here; the
      // best itself is stored later by saveHighScore.
      if ( P2Score > bestTrickShot )
      {
        audioManager.levelUpSFX.Play();
        newHighScore = true;
        NewHighScore( P2Score );
      }
      // Stops play and shows the trick-shot menu and replay button with pause hidden, until
      // retryShot or saveShot closes the menu.
      gameManager.gameStart = false;
      trickShotMenu.SetActive(true);
      gameManager.replayShotButton.SetActive(true);
      gameManager.menu.pauseButton.SetActive(false);

      audioManager.CrowdCheer();

      if ( bounced )
      {
        unlockAchievement( "ACHIEVEMENT_BOUNCE_SHOT_ID" );
      }
    }
  }


    /// <summary>
    /// Handles a miss in any mode: the shooter's streak, fire and bar are reset and an attempt is
    /// counted. In HORSE it then settles the shot state, and it picks the crowd reaction by mode.
    /// </summary>
    void shotMissed( int player )
    {
      if ( player == 1 )
      {
        P1Streak = 0;
        P1FGA++;
        P1QtrFGA++;
        if ( P1OnFire )
        {
          P1OnFire = false;
          P1MomentumBar.color = Color.yellow;
        }
        P1MomentumBar.transform.localScale = new Vector3( 0, 1, 1 );
      }
      else if ( player == 2 )
      {
        P2Streak = 0;
        P2FGA++;
        P2QtrFGA++;
        if ( P2OnFire )
        {
          P2OnFire = false;
          P2MomentumBar.color = Color.yellow;
        }
        P2MomentumBar.transform.localScale = new Vector3( 0, 1, 1 );
      }

      // HORSE miss for each shooter: a failed proof lets play continue with a new shot; a failed
      // retry writes the full word into the shooter's own text and ends the game against them; a
      // miss with no shot set only passes the turn; a miss against a set shot costs a letter, or
      // opens the challenge menu once the final letter is reached.
      if ( gameManager.gameMode == GameManager.GameMode.horse )
      {
        if ( player == 1 )
        {
          if ( provingShot )
          {
            gameManager.moveButton.SetActive( true );
            provingShot = false;
            shotMatch = false;
            Time.timeScale = 1.0f;
            audioManager.crowdAwwSFX.Play();
            NewShot( false );
          }
          else if ( retryingShot )
          {
            if ( pigMode )
            {
              P1ScoreText.text = "PIG";
            }
            else
            {
              P1ScoreText.text = "RSE";
            }
            P1Victory(false);
            retryingShot = false;
            shotMatch = false;
            Time.timeScale = 1.0f;
            audioManager.crowdAwwSFX.Play();
          }

          else if ( !shotMatch )
          {
            gameManager.moveButton.SetActive( true );
            SwitchTurns( false );
          }

          else
          {
            addLetter( player );
            if ( P1ShotChallenge )
            {
              gameManager.gameStart = false;
              horseChallengeMenu.SetActive(true);
              gameManager.menu.pauseButton.SetActive(false);
              Challenge( false );
            }
            else
            {
              shotMatch = false;
              gameManager.moveButton.SetActive( true );
              NewShot( false );
            }
            audioManager.crowdAwwSFX.Play();
          }
        }
        else if ( player == 2 )
        {
          if ( provingShot )
          {
            gameManager.moveButton.SetActive( true );
            provingShot = false;
            shotMatch = false;
            Time.timeScale = 1.0f;
            audioManager.crowdAwwSFX.Play();
            NewShot( false );
          }
          else if ( retryingShot)
          {
            if ( pigMode )
            {
              P2ScoreText.text = "PIG";
            }
            else
            {
              P2ScoreText.text = "RSE";
            }
            P1Victory(true);
            retryingShot = false;
            shotMatch = false;
            Time.timeScale = 1.0f;
            audioManager.crowdAwwSFX.Play();
          }
          else if ( !shotMatch )
          {
            gameManager.moveButton.SetActive( true );
            SwitchTurns( false );
          }
          else
          {
            addLetter( player );
            if ( P2ShotChallenge )
            {
              gameManager.gameStart = false;
              horseChallengeMenu.SetActive(true);
              gameManager.menu.pauseButton.SetActive(false);
              Challenge( false );
            }
            else
            {
              shotMatch = false;
              gameManager.moveButton.SetActive( true );
              NewShot( false );
            }
            audioManager.crowdAwwSFX.Play();
          }
        }
        gameManager.replayShotButton.SetActive(false);
      }

      // Streak misses always play the crowd groan; timed and knockout misses play it only after
      // the clock has run out and while at most one ball is active.
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        audioManager.crowdAwwSFX.Play();
      }
      else if ( gameManager.gameMode == GameManager.GameMode.timed || gameManager.gameMode == GameManager.GameMode.knockout )
      {
        if ( clockExpired )
        {
          if ( gameManager.ballsActive <= 1 )
          {
            audioManager.crowdAwwSFX.Play();
          }
        }
      }
    }

    /// <summary>
    /// Swish reward on top of the basket's own points: 1 XP in streak mode and 1 point in timed
    /// mode, with the same once-per-game new-best check as a made basket. In timed mode either
    /// player's score goes to P2ScoreText, with the best in P1ScoreText.
    /// </summary>
    void shotSwished( int player )
    {
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        gainedXP++;
      }
      else if ( gameManager.gameMode == GameManager.GameMode.timed )
      {
        if ( player == 1 )
        {
          P1Score++;
          P2ScoreText.text = P1Score.ToString();
          if ( P1Score > bestTimed )
          {
            if ( !newHighScore)
            {
              audioManager.levelUpSFX.Play();
              newHighScore = true;
              NewHighScore( P1Score );
            }
            P1ScoreText.text = P1Score.ToString();
          }
        }
        else if ( player == 2 )
        {
          P2Score++;
          P2ScoreText.text = P2Score.ToString();
          if ( P2Score > bestTimed )
          {
            if ( !newHighScore)
            {
              audioManager.levelUpSFX.Play();
              newHighScore = true;
              NewHighScore( P2Score );
            }
            P1ScoreText.text = P2Score.ToString();
          }
        }
      }
    }

    /// <summary>
    /// Banked and rainbow shots add 1 XP each in streak mode and nothing in other modes.
    /// </summary>
    void shotBanked( int player )
    {
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        gainedXP++;
      }
    }

    void shotRainbow( int player )
    {
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        gainedXP++;
      }
    }

    /// <summary>
    /// Moves a player one letter on, keyed on the current text: HORSE goes "" to "H", "HO", "HOR",
    /// then "ORS"; PIG goes "" to "P" to "PI". At "ORS" or "PI" the text is kept and that player's
    /// challenge flag is set instead. Any other text, such as a finished word, goes back to "". The
    /// text itself is the state, so any other code writing these texts changes the letter count.
    /// </summary>
    void addLetter( int player )
    {
      if ( player == 1 )
      {
        if ( !pigMode )
        {
          switch ( P1ScoreText.text )
          {
            case "":
              P1ScoreText.text = "H";
              break;
            case "H":
              P1ScoreText.text = "HO";
              break;
            case "HO":
              P1ScoreText.text = "HOR";
              break;
            case "HOR":
              P1ScoreText.text = "ORS";
              break;
            case "ORS":
              P1ShotChallenge = true;
              break;
            default:
              P1ScoreText.text = "";
              break;
          }
        }
        else
        {
          switch ( P1ScoreText.text )
          {
            case "":
              P1ScoreText.text = "P";
              break;
            case "P":
              P1ScoreText.text = "PI";
              break;
            case "PI":
              P1ShotChallenge = true;
              break;
            default:
              P1ScoreText.text = "";
              break;
          }
        }
      }

      if ( player == 2 )
      {
        if ( !pigMode )
        {
          switch ( P2ScoreText.text )
          {
            case "":
              P2ScoreText.text = "H";
              break;
            case "H":
              P2ScoreText.text = "HO";
              break;
            case "HO":
              P2ScoreText.text = "HOR";
              break;
            case "HOR":
              P2ScoreText.text = "ORS";
              break;
            case "ORS":
              P2ShotChallenge = true;
              break;
            default:
              P2ScoreText.text = "";
              break;
          }
        }
        else
        {
          switch ( P2ScoreText.text )
          {
            case "":
              P2ScoreText.text = "P";
              break;
            case "P":
              P2ScoreText.text = "PI";
              break;
            case "PI":
              P2ShotChallenge = true;
              break;
            default:
              P2ScoreText.text = "";
              break;
          }
        }
      }
    }

    /// <summary>
    /// Challenge-menu choice: closes the menu, resumes play, sets provingShot and passes the turn
    /// with SwitchTurns(false), so the next made or missed shot is judged by the proving branches.
    /// </summary>
    public void proveShot()
    {
      audioManager.buttonClickSFX.Play();
      horseChallengeMenu.SetActive( false );
      gameManager.menu.pauseButton.SetActive(true);
      gameManager.gameStart = true;
      gameManager.commentaryText.text = "";
      provingShot = true;
      gameManager.replayShotButton.SetActive( true );
      SwitchTurns( false );
    }

    /// <summary>
    /// In HORSE, resumes play with retryingShot set so the next shot is judged as a retry of the
    /// set shot. In trick-shot mode it discards the attempt: score, font, XP and the new-best flag
    /// are reset and ResetRecording is raised.
    /// </summary>
    public void retryShot()
    {
      audioManager.buttonClickSFX.Play();
      if ( gameManager.gameMode == GameManager.GameMode.horse )
      {
        horseChallengeMenu.SetActive( false );
        gameManager.menu.pauseButton.SetActive(true);
        gameManager.gameStart = true;
        gameManager.commentaryText.text = "";
        retryingShot = true;
        gameManager.replayShotButton.SetActive( true );
      }
      else if ( gameManager.gameMode == GameManager.GameMode.trickshot )
      {
        trickShotMenu.SetActive( false );
        gameManager.replayShotButton.SetActive( false );
        gameManager.menu.pauseButton.SetActive(true);
        gameManager.gameStart = true;
        gameManager.commentaryText.text = "";
        gameManager.moveButton.SetActive( true );
        P2Score = 0;
        P2ScoreText.text = "0";
        P2ScoreText.fontSize = 48;
        gainedXP = 0;
        newHighScore = false;
        gameManager.commentaryText.text = "";
        ResetRecording( 0 );
      }
    }

    /// <summary>
    /// Keeps the trick shot: closes the menu, raises TrickShotAttempt(1) and, when the score equals
    /// the stored best, copies it into the best display with the same 1000-point font rule.
    /// </summary>
    public void saveShot()
    {
      audioManager.buttonClickSFX.Play();
      trickShotMenu.SetActive( false );
      gameManager.replayShotButton.SetActive( false );
      gameManager.commentaryText.text = "";
      TrickShotAttempt( 1 );
      if ( P2Score == bestTrickShot )
      {
        P1ScoreText.text = P2ScoreText.text;
        if ( bestTrickShot >= 1000 )
        {
          P1ScoreText.fontSize = 35;
        }
        else
        {
          P1ScoreText.fontSize = 48;
        }
      }
    }

    /// <summary>
    /// Runs at game start: reads the moneyball flag from ObscuredPrefs, where 1 means equipped and
    /// any other value means not, and clears clockExpired.
    /// </summary>
    void fasterXP()
    {
      if ( ObscuredPrefs.GetInt("MyRivalBELMEVOBasketballMoneyball") == 1 )
      {
        moneyballEquipped = true;
      }
      else
      {
        moneyballEquipped = false;
      }
      clockExpired = false;
    }

    /// <summary>
    /// End-of-game handler: saves bests first so the best texts shown below are current, then
    /// writes full-game shooting lines, computes XP for the mode and records career totals.
    /// </summary>
    void displayStats()
    {
      saveHighScore();
      
      // Display Scoreboard Stats

      P1FGMText.text = P1FGM.ToString();
      P1FGAText.text = P1FGA.ToString();
      if ( P1FGA == 0 )
      {
        P1FGPText.text = "N/A";
      }
      else
      {
        // Percentage as a float with one decimal, e.g. 7 of 10 gives 70.0%; zero attempts show N/A
        // instead of dividing by zero.
        P1FGPText.text = ( ( P1FGM / P1FGA ) * 100 ).ToString("F1") + "%";
      }

      P2FGMText.text = P2FGM.ToString();
      P2FGAText.text = P2FGA.ToString();
      if ( P2FGA == 0 )
      {
        P2FGPText.text = "N/A";
      }
      else
      {
        P2FGPText.text = ( ( P2FGM / P2FGA ) * 100 ).ToString("F1") + "%";
      }

      // Knockout XP applies only to a non-AI myRival against an AI player2: the winning margin / 5
      // clamped to 1..10, or / 2 clamped to 5..25 with the moneyball. Example: winning 24 to 10
      // gives 14 / 5 = 2 XP; a loss gives a negative margin that is raised to the minimum.
      if ( gameManager.gameMode == GameManager.GameMode.knockout )
      {
        if ( !gameManager.myRival.isAI && gameManager.player2.isAI )
        {
          if ( gameManager.myRival.player == 1 )
          {
            if ( moneyballEquipped )
            {
              gainedXP = ( P1Score - P2Score ) / 2;
            }
            else
            {
              gainedXP = ( P1Score - P2Score ) / 5;
            }
            setMetaData("score", P1Score);
          }
          else if ( !gameManager.myRival.isAI )
          {
            if ( moneyballEquipped )
            {
              gainedXP = ( P2Score - P1Score ) / 2;
            }
            else
            {
              gainedXP = ( P2Score - P1Score ) / 5;
            }
            setMetaData("score", P2Score);
          }

          if ( moneyballEquipped )
          {
            if ( gainedXP < 5 )
            {
              gainedXP = 5;
            }
            else if ( gainedXP > 25 )
            {
              gainedXP = 25;
            }
          }
          else
          {
            if ( gainedXP < 1 )
            {
              gainedXP = 1;
            }
            else if ( gainedXP > 10 )
            {
              gainedXP = 10;
            }
          }
        }
        setMetaData("high_score", bestKnockout);
        setMetaData("mode", "Knockout");
      }
      else if ( gameManager.gameMode == GameManager.GameMode.horse )
      {
        if ( !gameManager.myRival.isAI && gameManager.player2.isAI )
        {
          if ( gameManager.myRival.player == 1 )
          {
            if ( P1ScoreText.text != "PIG" && P1ScoreText.text != "RSE" )
            {
              if ( moneyballEquipped )
              {
                gainedXP = 25;
              }
              else
              {
                gainedXP = 10;
              }
            }
            else
            {
              if ( moneyballEquipped )
              {
                gainedXP = 5;
              }
              else
              {
                gainedXP = 2;
              }
            }
          }
          else
          {
            if ( P2ScoreText.text != "PIG" && P2ScoreText.text != "RSE" )
            {
              if ( moneyballEquipped )
              {
                gainedXP = 25;
              }
              else
              {
                gainedXP = 10;
              }
            }
            else
            {
              if ( moneyballEquipped )
              {
                gainedXP = 5;
              }
              else
              {
                gainedXP = 2;
              }
            }
          }
        }

        if ( PlayerPrefs.HasKey( "pigMode" ) )
        {
          setMetaData("mode", "PIG");
        }
        else
        {
          setMetaData("mode", "HORSE");
        }
      }


      // P1shotDirection 1 shows player 1's figures in the summary and career totals, any other
      // value player 2's. Streak XP adds score / 10 (score / 5 with the moneyball), so a 23 streak
      // adds 2. Timed adds score / 15 (/ 10) and lifts a zero total to 1, so 44 adds 2. Trick-shot
      // mode always shows P2Score, since trick shots score there.
      if ( PlayerPrefs.GetInt("P1shotDirection") == 1 )
      {
        scoreText.text = P1Score.ToString();
        if ( gameManager.gameMode == GameManager.GameMode.streak )
        {
          if ( moneyballEquipped )
          {
            gainedXP += P1Score / 5;
          }
          else
          {
            gainedXP += P1Score / 10;
          }
          bestScoreText.text = bestStreak.ToString();
          setMetaData("score", P1Score);
          setMetaData("high_score", bestStreak);
          setMetaData("mode", "Streak Mode");
        }

        else if ( gameManager.gameMode == GameManager.GameMode.timed )
        {
          if ( moneyballEquipped )
          {
            gainedXP += P1Score / 10;
            if ( gainedXP == 0 )
            {
              gainedXP = 1;
            }
          }
          else
          {
            gainedXP += P1Score / 15;
            if ( gainedXP == 0 )
            {
              gainedXP = 1;
            }
          }
          bestScoreText.text = bestTimed.ToString();
          setMetaData("score", P1Score);
          setMetaData("high_score", bestTimed);
          setMetaData("mode", "Timed Mode");
        }

        else if ( gameManager.gameMode == GameManager.GameMode.trickshot )
        {
          scoreText.text = P2Score.ToString();
          bestScoreText.text = bestTrickShot.ToString();
          setMetaData("score", P2Score);
          setMetaData("high_score", bestTrickShot);
          setMetaData("mode", "Trick Shot Mode");
        }

        timedFGMText.text = P1FGM.ToString();
        timedFGAText.text = P1FGA.ToString();
        if ( P1FGA == 0 )
        {
          timedFGPText.text = "N/A";
        }
        else
        {
          timedFGPText.text = ( ( P1FGM / P1FGA ) * 100 ).ToString("F1") + "%";
        }

        earnedXPText.text = "+" + gainedXP.ToString();

        // Career totals are kept only when myRival is not AI: points and shooting counts are added
        // on, and a win or loss is counted only in knockout and HORSE. A knockout tie counts as a
        // loss, since a win needs the higher score.
        if ( !gameManager.myRival.isAI )
        {
          careerPoints = PlayerPrefs.GetInt("pointsTotal");
          careerPoints += P1Score;
          careerFGM = PlayerPrefs.GetFloat( "careerShotsMade" );
          careerFGM += P1FGM;
          careerFGA = PlayerPrefs.GetFloat("careerShotAttempts");
          careerFGA += P1FGA;
          careerWins = PlayerPrefs.GetInt("careerWins");
          careerLosses = PlayerPrefs.GetInt("careerLosses");

          if ( gameManager.gameMode == GameManager.GameMode.knockout )
          {
            if ( P1Score > P2Score )
            {
              careerWins = PlayerPrefs.GetInt("careerWins");
              careerWins += 1;
            }
            else
            {
              careerLosses = PlayerPrefs.GetInt("careerLosses");
              careerLosses += 1;
            }
          }
          else if ( gameManager.gameMode == GameManager.GameMode.horse )
          {
            if ( P1ScoreText.text != "PIG" && P1ScoreText.text != "RSE" )
            {
              careerWins = PlayerPrefs.GetInt("careerWins");
              careerWins += 1;
            }
            else
            {
              careerLosses = PlayerPrefs.GetInt("careerLosses");
              careerLosses += 1;
            }
          }

          PlayerPrefs.SetInt( "pointsTotal", careerPoints );
          PlayerPrefs.SetFloat( "careerShotsMade", careerFGM );
          PlayerPrefs.SetFloat( "careerShotAttempts", careerFGA );
          PlayerPrefs.SetInt( "careerWins", careerWins );
          PlayerPrefs.SetInt( "careerLosses", careerLosses );
        }
      } 
      else
      {
        scoreText.text = P2Score.ToString();

        if ( gameManager.gameMode == GameManager.GameMode.streak )
        {
          if ( moneyballEquipped )
          {
            gainedXP += P2Score / 5;
          }
          else
          {
            gainedXP += P2Score / 10;
          }
          bestScoreText.text = bestStreak.ToString();
          setMetaData("score", P2Score);
          setMetaData("high_score", bestStreak);
          setMetaData("mode", "Streak Mode");
        }

        else if ( gameManager.gameMode == GameManager.GameMode.timed )
        {
          if ( moneyballEquipped )
          {
            gainedXP += P2Score / 10;
            if ( gainedXP == 0 )
            {
              gainedXP = 1;
            }
          }
          else
          {
            gainedXP += P2Score / 15;
            if ( gainedXP == 0 )
            {
              gainedXP = 1;
            }
          }
          bestScoreText.text = bestTimed.ToString();
          setMetaData("score", P2Score);
          setMetaData("high_score", bestTimed);
          setMetaData("mode", "Timed Mode");
        }

        else if ( gameManager.gameMode == GameManager.GameMode.trickshot )
        {
          bestScoreText.text = bestTrickShot.ToString();
          setMetaData("score", P2Score);
          setMetaData("high_score", bestTrickShot);
          setMetaData("mode", "Trick Shot Mode");
        }

        timedFGMText.text = P2FGM.ToString();
        timedFGAText.text = P2FGA.ToString();
        if ( P2FGA == 0 )
        {
          timedFGPText.text = "N/A";
        }
        else
        {
          timedFGPText.text = ( ( P2FGM / P2FGA ) * 100 ).ToString("F1") + "%";
        }

        earnedXPText.text = "+" + gainedXP.ToString();

        if ( !gameManager.myRival.isAI )
        {
          careerPoints = PlayerPrefs.GetInt("pointsTotal");
          careerPoints += P2Score;
          careerFGM = PlayerPrefs.GetFloat( "careerShotsMade" );
          careerFGM += P2FGM;
          careerFGA = PlayerPrefs.GetFloat("careerShotAttempts");
          careerFGA += P2FGA;
          careerWins = PlayerPrefs.GetInt("careerWins");
          careerLosses = PlayerPrefs.GetInt("careerLosses");

          if ( gameManager.gameMode == GameManager.GameMode.knockout )
          {
            if ( P2Score > P1Score )
            {
              careerWins = PlayerPrefs.GetInt("careerWins");
              careerWins += 1;
            }
            else
            {
              careerLosses = PlayerPrefs.GetInt("careerLosses");
              careerLosses += 1;
            }
          }
          else if ( gameManager.gameMode == GameManager.GameMode.horse )
          {
            if ( P2ScoreText.text != "PIG" && P2ScoreText.text != "RSE" )
            {
              careerWins = PlayerPrefs.GetInt("careerWins");
              careerWins += 1;
            }
            else
            {
              careerLosses = PlayerPrefs.GetInt("careerLosses");
              careerLosses += 1;
            }
          }

          PlayerPrefs.SetInt( "pointsTotal", careerPoints );
          PlayerPrefs.SetFloat( "careerShotsMade", careerFGM );
          PlayerPrefs.SetFloat( "careerShotAttempts", careerFGA );
          PlayerPrefs.SetInt( "careerWins", careerWins );
          PlayerPrefs.SetInt( "careerLosses", careerLosses );
        }
      }
    }

    /// <summary>
    /// Runs at each period end: shows the period's makes, attempts and percentage, then zeros the
    /// counters so the next period starts fresh. Baskets feed these counts only in timed and
    /// knockout, while misses add attempts in any mode.
    /// </summary>
    void displayQrtStats()
    {
      P1QtrFGMText.text = P1QtrFGM.ToString();
      P1QtrFGAText.text = P1QtrFGA.ToString();
      if ( P1QtrFGA == 0 )
      {
        P1QtrFGPText.text = "N/A";
      }
      else
      {
        P1QtrFGPText.text = ( ( P1QtrFGM / P1QtrFGA ) * 100 ).ToString("F1") + "%";
      }

      P2QtrFGMText.text = P2QtrFGM.ToString();
      P2QtrFGAText.text = P2QtrFGA.ToString();
      if ( P2QtrFGA == 0 )
      {
        P2QtrFGPText.text = "N/A";
      }
      else
      {
        P2QtrFGPText.text = ( ( P2QtrFGM / P2QtrFGA ) * 100 ).ToString("F1") + "%";
      }

      P1QtrFGA = 0;
      P1QtrFGM = 0;
      P2QtrFGA = 0;
      P2QtrFGM = 0;
    }

    /// <summary>
    /// Prepares a new game: per mode it sets the live text to 0 and the best text to the stored
    /// best (font 35 at 1000 or more), or clears tutorial steps, or HORSE letters and challenge
    /// state; then, in every mode, it clears streaks, shooting counts, fire, momentum bars, XP, the
    /// clock flag and both menus.
    /// </summary>
    void resetScore()
    {
      P1Score = 0;
      P2Score = 0;
      scoreText.text = "0";
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        P2ScoreText.text = "0";
        P1ScoreText.text = bestStreak.ToString();
        if ( bestStreak >= 1000 )
        {
          P1ScoreText.fontSize = 35;
        }
        else
        {
          P1ScoreText.fontSize = 48;
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.timed )
      {
        P2ScoreText.text = "0";
        P1ScoreText.text = bestTimed.ToString();
        if ( bestTimed >= 1000 )
        {
          P1ScoreText.fontSize = 35;
        }
        else
        {
          P1ScoreText.fontSize = 48;
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.trickshot )
      {
        P2ScoreText.text = "0";
        P2ScoreText.fontSize = 48;
        P1ScoreText.text = bestTrickShot.ToString();
        if ( bestTrickShot >= 1000 )
        {
          P1ScoreText.fontSize = 35;
        }
        else
        {
          P1ScoreText.fontSize = 48;
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.tutorial )
      {
        tutorialBaskets = 0;
      }

      else if ( gameManager.gameMode == GameManager.GameMode.horse )
      {
        P1ScoreText.text = "";
        P2ScoreText.text = "";
        shotMatch = false;

        // challenge shot variables
        P1ShotChallenge = false;
        P2ShotChallenge = false;
        retryingShot = false;
        provingShot = false;

        P1ScoreText.fontSize = 48;
      }

      else
      {
        P1ScoreText.text = "0";
        P2ScoreText.text = "0";
        P1ScoreText.fontSize = 48;
      }

      // Reset Streak & FG variables
      P1Streak = 0;
      P2Streak = 0;
      P1FGA = 0;
      P1FGM = 0;
      P2FGA = 0;
      P2FGM = 0;
      P1QtrFGA = 0;
      P1QtrFGM = 0;
      P2QtrFGA = 0;
      P2QtrFGM = 0;
      P1OnFire = false;
      P2OnFire = false;
      newHighScore = false;
      clockExpired = false;

      // Reset Momentum Bars
      P1MomentumBar.transform.localScale = new Vector3( 0, 1, 1 );
      P2MomentumBar.transform.localScale = new Vector3( 0, 1, 1 );
      P1MomentumBar.color = Color.yellow;
      P2MomentumBar.color = Color.yellow;

      gainedXP = 0;
    
      horseChallengeMenu.SetActive( false );
      trickShotMenu.SetActive( false );
    }

    /// <summary>
    /// On a side switch, restores the live 0 and the best display for streak, timed and trick-shot
    /// modes; scores and counts are left alone and other modes are unchanged.
    /// </summary>
    void updateScoreboard()
    {
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        P2ScoreText.text = "0";
        P1ScoreText.text = bestStreak.ToString();
        
      }
      else if ( gameManager.gameMode == GameManager.GameMode.timed )
      {
        P2ScoreText.text = "0";
        P1ScoreText.text = bestTimed.ToString();
      }
      else if ( gameManager.gameMode == GameManager.GameMode.trickshot )
      {
        P2ScoreText.text = "0";
        P2ScoreText.fontSize = 48;
        P1ScoreText.text = bestTrickShot.ToString();
        if ( bestTrickShot >= 1000 )
        {
          P1ScoreText.fontSize = 35;
        }
        else
        {
          P1ScoreText.fontSize = 48;
        }
      }
    }

    /// <summary>
    /// Runs first in displayStats. For the side given by myRival.player (trick shot always uses
    /// P2Score), a score above the stored best becomes the new best in ObscuredPrefs; if the
    /// signedin preference key exists it is posted, otherwise it is kept under a saved key for
    /// RecoverHighScores. In streak and timed modes a score that is not a new best is still posted
    /// when above 0.
    /// </summary>
    void saveHighScore()
    {
      if ( gameManager.gameMode == GameManager.GameMode.streak )
      {
        if ( gameManager.myRival.player == 1 )
        {
          if ( P1Score > bestStreak )
          {
            bestStreak = P1Score;
            ObscuredPrefs.SetInt( "bestStreak", P1Score );
            if ( PlayerPrefs.HasKey( "signedin" ) )
            {
              postHighScore( P1Score, "LEADERBOARD_STREAK_ID" );
            }
            else
            {
              ObscuredPrefs.SetInt( "savedBestStreak", P1Score );
            }
          }
          else if ( P1Score > 0 )
          {
            postHighScore( P1Score, "LEADERBOARD_STREAK_ID" );
          }
        }
        else
        {
          if ( P2Score > bestStreak )
          {
            bestStreak = P2Score;
            ObscuredPrefs.SetInt( "bestStreak", P2Score );
            if ( PlayerPrefs.HasKey( "signedin" ) )
            {
              postHighScore( P2Score, "LEADERBOARD_STREAK_ID" );
            }
            else
            {
              ObscuredPrefs.SetInt( "savedBestStreak", P2Score );
            }
          }
          else if ( P2Score > 0 )
          {
            postHighScore( P2Score, "LEADERBOARD_STREAK_ID" );
          }
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.timed )
      {
        if ( gameManager.myRival.player == 1 )
        {
          if ( P1Score > bestTimed )
          {
            bestTimed = P1Score;
            ObscuredPrefs.SetInt( "bestTimed", P1Score );
            if ( PlayerPrefs.HasKey( "signedin" ) )
            {
              postHighScore( P1Score, "LEADERBOARD_TIMED_ID" );
            }
            else
            {
              ObscuredPrefs.SetInt( "savedBestTimed", P1Score );
            }
          }
          else if ( P1Score > 0 )
          {
            postHighScore( P1Score, "LEADERBOARD_TIMED_ID" );
          }
        }
        else
        {
          if ( P2Score > bestTimed )
          {
            bestTimed = P2Score;
            ObscuredPrefs.SetInt( "bestTimed", P2Score );
            if ( PlayerPrefs.HasKey( "signedin" ) )
            {
              postHighScore( P2Score, "LEADERBOARD_TIMED_ID" );
            }
            else
            {
              ObscuredPrefs.SetInt( "savedBestTimed", P2Score );
            }
          }
          else if ( P2Score > 0 )
          {
            postHighScore( P2Score, "LEADERBOARD_TIMED_ID" );
          }
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.trickshot )
      {
        if ( P2Score > bestTrickShot )
        {
          bestTrickShot = P2Score;
          ObscuredPrefs.SetInt( "bestTrickShot", P2Score );
          if ( PlayerPrefs.HasKey( "signedin" ) )
          {
            postHighScore( P2Score, "LEADERBOARD_TRICKSHOT_ID" );
          }
          else
          {
            ObscuredPrefs.SetInt( "savedBestTrickShot", P2Score );
          }
        }
        else
        {
          postHighScore( P2Score, "LEADERBOARD_TRICKSHOT_ID" );
        }
      }
      else if ( gameManager.gameMode == GameManager.GameMode.knockout )
      {
        if ( !gameManager.myRival.isAI && gameManager.player2.isAI )
        {
          if ( gameManager.myRival.player == 1 )
          {
            if ( P1Score > bestKnockout )
            {
              bestKnockout = P1Score;
              ObscuredPrefs.SetInt( "bestKnockout", P1Score );
              if ( PlayerPrefs.HasKey( "signedin" ) )
              {
                postHighScore( P1Score, "LEADERBOARD_KNOCKOUT_ID" );
              }
              else
              {
                ObscuredPrefs.SetInt( "savedBestKnockout", P1Score );
              }
            }
            else
            {
              postHighScore( P1Score, "LEADERBOARD_KNOCKOUT_ID" );
            }

            if ( P1Score - P2Score > bestKnockoutWin )
            {
              bestKnockoutWin = P1Score - P2Score;
              ObscuredPrefs.SetInt( "bestKnockoutWin", bestKnockoutWin );
              if ( PlayerPrefs.HasKey( "signedin" ) )
              {
                postHighScore( bestKnockoutWin, "LEADERBOARD_KNOCKOUT_WIN_ID" );
              }
              else
              {
                ObscuredPrefs.SetInt( "savedBestKnockoutWin", bestKnockoutWin );
              }
            }
            else
            {
              int KnockoutWin = P1Score - P2Score;
              postHighScore( KnockoutWin, "LEADERBOARD_KNOCKOUT_WIN_ID" );
            }
          }
          else
          {
            if ( P2Score > bestKnockout )
            {
              bestKnockout = P2Score;
              ObscuredPrefs.SetInt( "bestKnockout", P2Score );
              if ( PlayerPrefs.HasKey( "signedin" ) )
              {
                postHighScore( P2Score, "LEADERBOARD_KNOCKOUT_ID" );
              }
              else
              {
                ObscuredPrefs.SetInt( "savedBestKnockout", P2Score );
              }
            }
            else
            {
              postHighScore( P2Score, "LEADERBOARD_KNOCKOUT_ID" );
            }

            if ( P2Score - P1Score > bestKnockoutWin )
            {
              bestKnockoutWin = P2Score - P1Score;
              ObscuredPrefs.SetInt( "bestKnockoutWin", bestKnockoutWin );
              if ( PlayerPrefs.HasKey( "signedin" ) )
              {
                postHighScore( bestKnockoutWin, "LEADERBOARD_KNOCKOUT_WIN_ID" );
              }
              else
              {
                ObscuredPrefs.SetInt( "savedBestKnockoutWin", bestKnockoutWin );
              }
            }
            else
            {
              int KnockoutWin = P2Score - P1Score;
              postHighScore( KnockoutWin, "LEADERBOARD_KNOCKOUT_WIN_ID" );
            }
          }
        }
      }
    }

    /// <summary>
    /// Sends the game's XP only when myRival's GameObject is active, then zeros it in every case so
    /// nothing carries into the next game.
    /// </summary>
    void levelUp()
    {
      if ( gameManager.myRival.gameObject.activeSelf)
      {
        AddXP( gainedXP );
      }
      gainedXP = 0;
    }
 
    /// <summary>
    /// UI toggle between HORSE and PIG length; the choice is stored as the presence of the pigMode
    /// preference key, which displayStats reads for its mode label.
    /// </summary>
    public void toggleHorseMode()
    {
      audioManager.buttonClickSFX.Play();
      if ( !pigMode )
      {
        pigMode = true;
        horseModeText.text = "LENGTH: PIG";
        PlayerPrefs.SetInt( "pigMode", 1 );
      }
      else
      {
        pigMode = false;
        horseModeText.text = "LENGTH: HORSE";
        PlayerPrefs.DeleteKey( "pigMode" );
      }
    }

    /// <summary>
    /// Handler for the clock running out; the flag stays set until fasterXP or resetScore clears
    /// it.
    /// </summary>
    void ClockExpired()
    {
      clockExpired = true;
    }

    /// <summary>
    /// After sign-in, posts each best saved while signed out to its leaderboard and then deletes
    /// that key, so each pending score is posted once.
    /// </summary>
    void RecoverHighScores( string username )
    {
      if ( ObscuredPrefs.HasKey( "savedBestStreak" ) )
      {
        postHighScore( ObscuredPrefs.GetInt( "savedBestStreak" ), "LEADERBOARD_STREAK_ID" );
        ObscuredPrefs.DeleteKey( "savedBestStreak" );
      }
      if ( ObscuredPrefs.HasKey( "savedBestTimed" ) )
      {
        postHighScore( ObscuredPrefs.GetInt( "savedBestTimed" ), "LEADERBOARD_TIMED_ID" );
        ObscuredPrefs.DeleteKey( "savedBestTimed" );
      }
      if ( ObscuredPrefs.HasKey( "savedBestTrickShot" ) )
      {
        postHighScore( ObscuredPrefs.GetInt( "savedBestTrickShot" ), "LEADERBOARD_TRICKSHOT_ID" );
        ObscuredPrefs.DeleteKey( "savedBestTrickShot" );
      }
      if ( ObscuredPrefs.HasKey( "savedBestKnockout" ) )
      {
        postHighScore( ObscuredPrefs.GetInt( "savedBestKnockout" ), "LEADERBOARD_KNOCKOUT_ID" );
        ObscuredPrefs.DeleteKey( "savedBestKnockout" );
      }
      if ( ObscuredPrefs.HasKey( "savedBestKnockoutWin" ) )
      {
        postHighScore( ObscuredPrefs.GetInt( "savedBestKnockoutWin" ), "LEADERBOARD_KNOCKOUT_WIN_ID" );
        ObscuredPrefs.DeleteKey( "savedBestKnockoutWin" );
      }
    }
  }
