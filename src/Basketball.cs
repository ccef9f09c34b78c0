/*
 * Drives one pooled basketball from release to removal: it watches the ball's position and
 * contacts, decides whether the shot was made or missed and in what style, and announces the
 * outcome through static events. OnEnable sets the fire effect and raises ShotReleased. Update
 * tracks height, the rainbow arc, misses below rim level and the off-screen indicator. The hoop
 * triggers and the rim, board, wall and ground collisions fill in the shot flags. A result clears
 * liveBall so the shot is judged once; after 2 s the sprite fades over 1 s, then destroyBasketball
 * resets every flag and deactivates the object for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Basketball : MonoBehaviour {
    public delegate void BBallAction (int number); // declares the type of the event
    public static event BBallAction P1HoopShotMade;
    public static event BBallAction P2HoopShotMade;
    public static event BBallAction ShotMissed;
    public static event BBallAction ShotSwished;
    public static event BBallAction ShotBanked;
    public static event BBallAction ShotRainbow;
    public static event BBallAction IncreaseStamina;
    public static event BBallAction ShotReleased;
    public static event BBallAction EndReplay;

    public delegate void Horse (int player, int hoop, bool swished, bool banked, bool rainbow, bool bounced);
    public static event Horse HorseShotMade;

    public delegate void TrickShot (int player, int direction, int hoop, bool swished, bool banked, bool rainbow, bool bounced, bool offOtherHoop, bool offWall, float height, float distance);
    public static event TrickShot TrickShotMade;

    // References:
    private GameManager gameManager;
    private AudioManager audioManager;
    private Scoreboard scoreboard;

    private GameObject ballIndicator;

    // Flags:
    private bool liveBall = true;
    /// <summary>
    /// Per-shot flags, all cleared by destroyBasketball. The 1 and 2 suffixes name the hoop. A
    /// hoop's top trigger arms hoopNTrigger1, and its bottom trigger counts only while that flag is
    /// armed.
    /// </summary>
    private bool hitRim1;
    private bool hitRim2;
    private bool hitBackBoard1;
    private bool hitBackBoard2;
    private bool hoop1Trigger1;
    private bool hoop2Trigger1;
    private bool swish;
    private bool bank1;
    private bool bank2;
    private bool bounced;
    private bool rainbow;
    private bool hitOtherHoop;
    private bool hitWall;

    // values To Send:
    [HideInInspector] public int player;
    /// <summary>
    /// hoop is written here when a basket is made. player and the other shot values are read here
    /// and must be set before the ball is activated, since OnEnable already uses player.
    /// </summary>
    [HideInInspector] public int hoop;
    [HideInInspector] public int shotDirection;
    [HideInInspector] public float shotDistance;
    [HideInInspector] public float shotAngle;
    [HideInInspector] public Vector3 shotPower;
    /// <summary>
    /// When false, the ball is called missed as soon as it touches the ground or a wall, or drops
    /// below 2.5 while falling.
    /// </summary>
    [HideInInspector] public bool bounceAllowed;
    /// <summary>
    /// A replay ball raises no scoring, HORSE or trick events, and destroyBasketball ignores it
    /// until endReplay sets replayOver.
    /// </summary>
    [HideInInspector] public bool replayBall;
    [HideInInspector] public bool replayOver;
    [HideInInspector] public bool isP2;

    // Details about shot:
    private float ballHeight; // records the height of the shot. As soon as a ball is let go, its height is 0. Every time the ball goes higher it updates and eventually has two statuses: the highest point the ball goes to and the height the ball made it to the rim on the first bounce
    private float maxHeight; // if the ball hits the rim, its max height is recorded. 
    private Rigidbody2D ballRigidbody;

    // Animator controller
    private Animator P1Net;
    private Animator P2Net;

    // Timers and Sprite
    private float currentTime;
    /// <summary>
    /// Sprite fade state used by Update: alpha runs from 1 down to 0 over fadeTime.
    /// </summary>
    private bool isFading;
    private float fadeValue = 1f;
    private float fadeTime = 1.0f;
    private SpriteRenderer ballSprite;

    // On fire FX
    public ParticleSystem flame;
    public ParticleSystem smoke;

    public CircleCollider2D Collider;

    private Vector3 screenPosition;

    /// <summary>
    /// Runs on every activation from the pool, so the ball re-subscribes to reset and replay,
    /// becomes live again and announces its release.
    /// </summary>
    void OnEnable (){
        GameManager.ResetGame += destroyBasketball;
        GameManager.ReplayShot += destroyBasketball;
        ParticleSystem.EmissionModule flameEm = flame.emission;
        ParticleSystem.EmissionModule smokeEm = smoke.emission;
        liveBall = true;
        // The fire effect follows the scoreboard state of the shooting player only.
        if (player == 1 && scoreboard.P1OnFire) {
            flameEm.enabled = true;
            smokeEm.enabled = true;
        } else if (player == 2 && scoreboard.P2OnFire) {
            flameEm.enabled = true;
            smokeEm.enabled = true;
        } else {
            flameEm.enabled = false;
            smokeEm.enabled = false;
        }

        // Turning the collider off and on makes physics treat it as newly added for this shot.
        Collider.enabled = false;
        Collider.enabled = true;

        ShotReleased(player);
    }

    void OnDisable () {
        GameManager.ResetGame -= destroyBasketball;
        GameManager.ReplayShot -= destroyBasketball;
    }

    /// <summary>
    /// References are resolved by tag, so each tagged object must exist in the scene when the ball
    /// is created.
    /// </summary>
    void Awake () {
        ballIndicator = GameObject.FindWithTag("ballIndicator");
        // OnEnable reads scoreboard, and a pooled ball is first enabled before its Start would
        // run, so the references are looked up here.
        gameManager = GameObject.FindWithTag("gameManager").GetComponent<GameManager>();
        audioManager = GameObject.FindWithTag("audioManager").GetComponent<AudioManager>();
        scoreboard = GameObject.FindWithTag("scoreboard").GetComponent<Scoreboard>();
        P1Net = GameObject.FindWithTag("P1Net").GetComponent<Animator>();
        P2Net = GameObject.FindWithTag("P2Net").GetComponent<Animator>();
        ballSprite = GetComponent<SpriteRenderer>();
        ballRigidbody = GetComponent<Rigidbody2D>();
    }

    void Update () {
        // Past 4.5 on either side the ball draws on the hoop layer; for example, x = 4.6 gives
        // "hoop" and x = 3 gives "basketball".
        if (transform.position.x >= 4.5f || transform.position.x <= -4.5f) {
            if (ballSprite.sortingLayerName != "hoop")
                ballSprite.sortingLayerName = "hoop";
        }
        else {
            if (ballSprite.sortingLayerName != "basketball")
                ballSprite.sortingLayerName = "basketball";
        }

        if (isFading) {
            currentTime += Time.deltaTime;
            if (currentTime <= fadeTime) {
                // With fadeTime 1 s, 0.25 s in gives alpha 0.75. The isP2 ball keeps its own tint
                // while fading.
                fadeValue = 1.0f - (currentTime / fadeTime);
                if (!isP2)
                    ballSprite.color = new Color(1f, 1f, 1f, fadeValue);
                else
                    ballSprite.color = new Color(0.702f, 0.919f, 0.324f, fadeValue);
            } else {
                destroyBasketball();
                // The return keeps the rest of Update from running on the ball that was just
                // deactivated.
                return;
            }
        }

        // Once a steep shot (over 65°) climbs above 5.5, rainbow stays set until the next reset.
        if (shotAngle > 65f) {
            if (transform.position.y > 5.5f && !rainbow) {
                rainbow = true;
            }
        }

        // A ground bounce resets ballHeight to 0 but never resets maxHeight, so maxHeight is the
        // peak of the whole shot while ballHeight covers only the time since the last bounce.
        if (transform.position.y > ballHeight) {
           ballHeight = transform.position.y; 
        }

        if (transform.position.y > maxHeight) {
            maxHeight = transform.position.y;
        }

        // Example: with bounces allowed, a ball that bounced, rose only to 2.3 and is falling
        // below 2.5 is missed. A ball that has not bounced yet is not missed here; it is left to
        // the ground collision.
        if (ballRigidbody.velocity.y < 0f) {
            if (transform.position.y < 2.5f && liveBall) {
                if (!bounceAllowed || (bounced && ballHeight < 2.5f)) {
                    shotMissed();
                }
            }
        }
        // Only live trick-shot balls drive the indicator. Within a 0.01 margin around the viewport
        // it is hidden; outside that margin it is shown at the nearest screen edge.
        if (gameManager.gameMode == GameManager.GameMode.trickshot && liveBall) {
            screenPosition = Camera.main.WorldToViewportPoint(transform.position);
            if (screenPosition.x > -.01f && screenPosition.x < 1.01f && screenPosition.y > -.01f && screenPosition.y < 1.01f) {
                if (ballIndicator.gameObject.activeSelf)
                    ballIndicator.gameObject.SetActive(false);
            } else {
                if (!ballIndicator.gameObject.activeSelf) {
                    ballIndicator.gameObject.SetActive(true);
                }
                // Clamp returns the bound itself, so the exact comparisons below reliably detect
                // which edge was hit. For example, viewport (1.3, 0.5) becomes (0.975, 0.5) and
                // points -90°.
                screenPosition.x = Mathf.Clamp(screenPosition.x, .025f, .975f);
                screenPosition.y = Mathf.Clamp(screenPosition.y, .025f, .975f);
                ballIndicator.transform.position = Camera.main.ViewportToWorldPoint(screenPosition);
                // Top-left gives 45°, top-right -45°, the left edge 90°, the right edge -90°, and
                // the top, bottom and bottom corners 0°. The x and y angles come from the ball
                // itself.
                if (screenPosition.x == .025f && screenPosition.y == .975f)
                    ballIndicator.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 45f);
                else if (screenPosition.x == .975f && screenPosition.y == .975f)
                    ballIndicator.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -45f);
                else if (screenPosition.x == .025f)
                    ballIndicator.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 90f);
                else if (screenPosition.x == .975f)
                    ballIndicator.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -90f);
                else
                    ballIndicator.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0f);
            }
        }
    }

    /// <summary>
    /// Hides the indicator at once, waits, then starts a 1-second fade and turns the fire effect
    /// off.
    /// </summary>
    IEnumerator delayFade (float seconds) {
        if (gameManager.gameMode == GameManager.GameMode.trickshot) {
            if (ballIndicator.gameObject.activeSelf)
                ballIndicator.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(seconds);
        startFade(1.0f);
        ParticleSystem.EmissionModule flameEm = flame.emission;
        ParticleSystem.EmissionModule smokeEm = smoke.emission;
        flameEm.enabled = false;
        smokeEm.enabled = false;
    }

    void startFade (float length) {
        isFading = true;
        currentTime = 0.0f;
        fadeTime = length;
    }

    /// <summary>
    /// Setting replayOver before the call is what lets destroyBasketball pass its replay guard.
    /// </summary>
    IEnumerator endReplay ()
    {
        yield return new WaitForSeconds(1.0f);
        EndReplay(0);
        replayOver = true;
        destroyBasketball();
    }

    void OnTriggerEnter2D (Collider2D trig) {
        if (liveBall){
            // A hoop's top trigger arms only if the ball has risen above 3.2 since release or its
            // last bounce. Arming one hoop disarms the other.
            if(trig.gameObject.tag == "P1HoopTrigger1" || trig.gameObject.tag == "P2HoopTrigger1") {
                if (ballHeight > 3.2f) {
                    if (trig.gameObject.tag == "P1HoopTrigger1") {
                        hoop1Trigger1 = true;
                        hoop2Trigger1 = false;
                    }
                    else {
                        hoop2Trigger1 = true;
                        hoop1Trigger1 = false;
                    }
                    // normal banks
                    if (hoop1Trigger1 && hitBackBoard1 && !hitRim1) {
                        bank1 = true;
                    } else if (hoop2Trigger1 && hitBackBoard2 && !hitRim2) {
                        bank2 = true;
                    }
                }

            } 
            // && binds tighter than ||, so this reads as (P1 bottom and hoop 1 armed) or (P2
            // bottom and hoop 2 armed). The top trigger must therefore be passed before the bottom
            // one.
            if(trig.gameObject.tag == "P1HoopTrigger2" && hoop1Trigger1 || trig.gameObject.tag == "P2HoopTrigger2" && hoop2Trigger1) {
                if (trig.gameObject.tag == "P1HoopTrigger2") {
                    if (!replayBall)
                        P1HoopShotMade(player);
                    else 
                        StartCoroutine(endReplay());
                    hoop = 1;
                    // The bottom trigger's object name chooses which net animation plays.
                    if (trig.gameObject.name == "hoopTriggerBottom") {
                        P1Net.SetTrigger("netBottom");
                    }
                    else if (trig.gameObject.name == "hoopTriggerBack") {
                        P1Net.SetTrigger("netSwish");
                    }
                    else if (trig.gameObject.name == "hoopTriggerFront") {
                        P1Net.SetTrigger("netFront");
                    }
                }
                else if (trig.gameObject.tag == "P2HoopTrigger2"){
                    if (!replayBall)
                        P2HoopShotMade(player);
                    else 
                        StartCoroutine(endReplay());
                    hoop = 2;
                    if (trig.gameObject.name == "hoopTriggerBottom") {
                        P2Net.SetTrigger("netBottom");
                    }
                    else if (trig.gameObject.name == "hoopTriggerBack") {
                        P2Net.SetTrigger("netSwish");
                    }
                    else if (trig.gameObject.name == "hoopTriggerFront") {
                        P2Net.SetTrigger("netFront");
                    }
                } 
                
                if (rainbow)
                    ShotRainbow(player);

                // Swish means neither the rim nor the board of the scoring hoop was touched. A
                // bank plays the net sound if the rim was touched, otherwise the swish sound. Any
                // other make plays the net sound.
                if (hoop == 1) {
                    if (!hitRim1 && !hitBackBoard1) {
                        ShotSwished(player);
                        audioManager.swishSFX.Play();
                        swish = true;
                    } else if (bank1) {
                        ShotBanked(player);
                        if (hitRim1)
                            audioManager.netSFX.Play();
                        else
                            audioManager.swishSFX.Play();
                    } else {
                        audioManager.netSFX.Play();
                    }

                    // Touching the other hoop's rim or board marks the shot as off the other hoop.
                    if (hitRim2 || hitBackBoard2)
                        hitOtherHoop = true;

                } else if (hoop == 2) {
                    if (!hitRim2 && !hitBackBoard2) {
                        ShotSwished(player);
                        audioManager.swishSFX.Play();
                        swish = true;
                    } else if (bank2) {
                        ShotBanked(player);
                        if (hitRim2)
                            audioManager.netSFX.Play();
                        else
                            audioManager.swishSFX.Play();
                    } else {
                        audioManager.netSFX.Play();
                    }

                    if (hitRim1 || hitBackBoard1)
                        hitOtherHoop = true;
                        
                }

                if (!replayBall) {
                    if (hoop == 1) {
                    // The bank flag passed is the one for the scoring hoop, and the height passed
                    // is the shot's overall peak.
                    HorseShotMade(player, hoop, swish, bank1, rainbow, bounced);
                    TrickShotMade(player, shotDirection, hoop, swish, bank1, rainbow, bounced, hitOtherHoop, hitWall, maxHeight, shotDistance);
                    } else if (hoop == 2) {
                        HorseShotMade(player, hoop, swish, bank2, rainbow, bounced);
                        TrickShotMade(player, shotDirection, hoop, swish, bank2, rainbow, bounced, hitOtherHoop, hitWall, maxHeight, shotDistance);
                    }
                }
                
                ParticleSystem.EmissionModule flameEm = flame.emission;
                ParticleSystem.EmissionModule smokeEm = smoke.emission;
                // The fire effect is checked again after the made-shot events have been raised.
                if (player == 1 && scoreboard.P1OnFire) {
                    flameEm.enabled = true;
                    smokeEm.enabled = true;
                } else if (player == 2 && scoreboard.P2OnFire) {
                    flameEm.enabled = true;
                    smokeEm.enabled = true;
                } else {
                    flameEm.enabled = false;
                    smokeEm.enabled = false;
                }

                // Clearing liveBall makes later triggers, collisions and the Update miss check
                // ignore this ball.
                liveBall = false;
                StartCoroutine(delayFade(2f));
            }
        }
    }

    void OnCollisionEnter2D (Collision2D coll) {
        if(coll.gameObject.tag == "ground") {
            // Sounds play even for a ball that is no longer live. For example, an impact speed of
            // 6 plays the medium bounce, and 7.5 plays the high one.
            if (coll.relativeVelocity.magnitude > 7f)
                audioManager.bounceHighSFX.Play();
            else if (coll.relativeVelocity.magnitude > 5f)
                audioManager.bounceMedSFX.Play();
            else
                audioManager.bounceLowSFX.Play();
        }
        else if (coll.gameObject.tag == "frontRim1" || coll.gameObject.tag == "frontRim2")
            audioManager.frontRimSFX.Play();
        else if (coll.gameObject.tag == "backRim1" || coll.gameObject.tag == "backRim2")
            audioManager.backRimSFX.Play();
        else if (coll.gameObject.tag == "backBoard1" || coll.gameObject.tag == "backBoard2")
            audioManager.backboardSFX.Play();

        if (liveBall) {
            if (coll.gameObject.tag == "frontRim1" || coll.gameObject.tag == "backRim1") {
                hitRim1 = true;
            }
            if (coll.gameObject.tag == "frontRim2" || coll.gameObject.tag == "backRim2") {
                hitRim2 = true;
            }
            if (coll.gameObject.tag == "backBoard1") {
                hitBackBoard1 = true;
            }
            if (coll.gameObject.tag == "backBoard2") {
                hitBackBoard2 = true;
            }
            if (coll.gameObject.tag == "wall") {
                hitWall = true;
                if (!bounceAllowed)
                    shotMissed();
            }
            // A permitted bounce resets ballHeight and disarms both top triggers, so the ball must
            // climb above 3.2 again and re-enter a hoop from above.
            if (coll.gameObject.tag == "ground") {
                if (bounceAllowed) {
                    bounced = true;
                    ballHeight = 0;
                    hoop1Trigger1 = false;
                    hoop2Trigger1 = false;
                } else
                    shotMissed();
            }
        }
    }

    /// <summary>
    /// Either raises ShotMissed or, for a replay, schedules endReplay. It then clears liveBall and
    /// turns off the fire effect, and the ball fades 2 s later.
    /// </summary>
    void shotMissed () {
        if (!replayBall)
            ShotMissed(player);
        else
            StartCoroutine(endReplay());
        liveBall = false;
        ParticleSystem.EmissionModule flameEm = flame.emission;
        ParticleSystem.EmissionModule smokeEm = smoke.emission;
        flameEm.enabled = false;
        smokeEm.enabled = false;
        StartCoroutine(delayFade(2f));
    }

    void destroyBasketball () {
        // Also runs on ResetGame and ReplayShot; a replay still in progress ignores both.
        if(!replayBall || replayOver) {
            liveBall = false;
            isFading = false;
            if (!isP2)
                ballSprite.color = new Color(1f, 1f, 1f, 1f);
            else
                ballSprite.color = new Color(0.702f, 0.919f, 0.324f, 1f);
            hitRim1 = false;
            hitRim2 = false;
            hitBackBoard1 = false;
            hitBackBoard2 = false;
            hoop1Trigger1 = false;
            hoop2Trigger1 = false;
            swish = false;
            bank1 = false;
            bank2 = false;
            hitOtherHoop = false;
            hitRim1 = false;
            hitRim2 = false;
            bounced = false;
            rainbow = false;
            hitWall = false;
            bounceAllowed = false;
            shotAngle = 0;
            ballHeight = 0;
            maxHeight = 0;
            isP2 = false;
            // Only real shots restore stamina when the ball is removed.
            if (!replayBall)
                IncreaseStamina(player);
            replayBall = false;
            replayOver = false;
            // Deactivating also stops any coroutine still waiting on this object and runs
            // OnDisable, which removes the event handlers.
            gameObject.SetActive(false);
        }
    }
}
