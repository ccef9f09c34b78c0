/*
 * Listens to static shot, score, clock and game-flow events and writes the announcement for the
 * current game mode into one UI Text. Streak, timed, horse and trickshot modes each read and
 * update a shared set of flags. Those flags record the last shot's features, the state of a horse
 * match and whether the clock has run out. highScoreBall decides whether a line is added under
 * "NEW HIGH SCORE!" or replaces the text. The destroy coroutine clears the text two seconds after
 * the last scheduled message, and the reset handlers stop every pending clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Commentary : MonoBehaviour {

	public GameManager gameManager;
	public Text commentary;
	/// <summary>
	/// Hoop the horse shot to be matched went into; the matcher's hoop must equal it.
	/// </summary>
	int hoopMade;
	/// <summary>
	/// shotMatched is true by default and is set back to true after each comparison, and any
	/// missing feature makes it false. swish, bank, rainbow and bounce hold the features of the
	/// horse shot to be matched, or of the current streak shot until destroy clears them. shotMatch
	/// means a made horse shot is waiting to be matched.
	/// </summary>
	bool shotMatched = true, swish, bank, rainbow, bounce, shotMatch, provingShot, retryingShot, clockExpired;
	/// <summary>
	/// waitingToDestroy counts pending destroy coroutines, so only the newest one clears the text.
	/// highScoreBall counts made shots while the scoreboard reports a new high score; a value of
	/// exactly 1 makes handlers add their line below "NEW HIGH SCORE!" instead of overwriting it.
	/// </summary>
	int waitingToDestroy, highScoreBall;

	/// <summary>
	/// The events are static, so every subscription here is paired with one in OnDisable; otherwise
	/// a disabled or destroyed instance would keep receiving calls.
	/// </summary>
	void OnEnable () {
		Basketball.P1HoopShotMade += P1ShotMade;
		Basketball.P2HoopShotMade += P2ShotMade;
		Basketball.ShotSwished += shotSwished;
		Basketball.ShotBanked += shotBanked;
		Basketball.ShotRainbow += shotRainbow;
		Basketball.HorseShotMade += horseShotMade;
		Basketball.TrickShotMade += trickShotMade;
		Basketball.ShotMissed += shotMissed;
		Scoreboard.NewHighScore += newHighScore;
		GameManager.StartGame += resetBubble;
		GameManager.Unpaused += clearBubble;
		Clock.clockHasExpired += ClockExpired;
		Scoreboard.ResetRecording += retryTrickShot;
	}

	void OnDisable () {
		Basketball.P1HoopShotMade -= P1ShotMade;
		Basketball.P2HoopShotMade -= P2ShotMade;
		Basketball.ShotSwished -= shotSwished;
		Basketball.ShotBanked -= shotBanked;
		Basketball.ShotRainbow -= shotRainbow;
		Basketball.HorseShotMade -= horseShotMade;
		Basketball.TrickShotMade -= trickShotMade;
		Basketball.ShotMissed -= shotMissed;
		Scoreboard.NewHighScore -= newHighScore;
		GameManager.StartGame -= resetBubble;
		GameManager.Unpaused -= clearBubble;
		Clock.clockHasExpired -= ClockExpired;
		Scoreboard.ResetRecording -= retryTrickShot;
	}

	/// <summary>
	/// In streak mode, a made shot shows "NICE SHOT!" and schedules a clear, except on the first
	/// ball of a new record, which keeps the high score message. In timed mode it only writes
	/// on-fire or buzzer text.
	/// </summary>
	void P1ShotMade (int player) {

		if (gameManager.scoreboard.newHighScore) {
			highScoreBall++;
		}

		if (gameManager.gameMode == GameManager.GameMode.streak) {
			if (highScoreBall != 1) {
				commentary.text = "NICE SHOT!";
				StartCoroutine (destroy ());
			}
		} else if (gameManager.gameMode == GameManager.GameMode.timed) {
			if (gameManager.scoreboard.P1OnFire) {
				if (highScoreBall == 1) {
					commentary.text += "\nON FIRE! +2";
				} else {
					commentary.text = "ON FIRE! +2";
				}
			}
			// The buzzer text overwrites any ON FIRE line just written. Timed mode schedules no
			// clear here, so the final message stays on screen.
			if (clockExpired) {
				if (gameManager.scoreboard.P1OnFire) {
					commentary.text = "AT THE BUZZER! +3";
				} else {
					commentary.text = "AT THE BUZZER! +2";
				}
				gameManager.audioManager.CrowdCheer ();
			}
		}
	}

	/// <summary>
	/// Same flow as P1ShotMade, but reads P2OnFire.
	/// </summary>
	void P2ShotMade (int player) {

		if (gameManager.scoreboard.newHighScore) {
			highScoreBall++;
		}

		if (gameManager.gameMode == GameManager.GameMode.streak) {
			if (highScoreBall != 1) {
				commentary.text = "NICE SHOT!";
				StartCoroutine (destroy ());
			}
		} else if (gameManager.gameMode == GameManager.GameMode.timed) {
			if (gameManager.scoreboard.P2OnFire) {
				if (highScoreBall == 1) {
					commentary.text += "\nON FIRE! +2";
				} else {
					commentary.text = "ON FIRE! +2";
				}
			}
			if (clockExpired) {
				if (gameManager.scoreboard.P2OnFire) {
					commentary.text = "AT THE BUZZER! +3";
				} else {
					commentary.text = "AT THE BUZZER! +2";
				}
				gameManager.audioManager.CrowdCheer ();
			}
		}
	}

	/// <summary>
	/// In streak mode, a rainbow flag set earlier by shotRainbow turns this into the rainbow
	/// variant. In timed mode, an on-fire swish adds "+1" under the ON FIRE line; otherwise it is
	/// worth +2. For example, with player 1 not on fire, no record and the clock running, the text
	/// becomes "SWISH! +2" and is cleared two seconds later.
	/// </summary>
	void shotSwished (int player) {

		if (gameManager.gameMode == GameManager.GameMode.streak) {
			if (highScoreBall == 1) {
				if (rainbow) {
					commentary.text += "\nRAINBOW SWISH! +2XP";
				} else {
					commentary.text += "\nSWISH! +1XP";
				}
			} else {
				if (rainbow) {
					commentary.text = "RAINBOW SWISH! +2XP";
				} else {
					commentary.text = "SWISH! +1XP";
				}
			}
			swish = true;
			StartCoroutine (destroy ());
		} else if (gameManager.gameMode == GameManager.GameMode.timed) {
			if (player == 1) {
				if (gameManager.scoreboard.P1OnFire && highScoreBall == 1) {
					commentary.text += "\nSWISH! +1";
				} else if (gameManager.scoreboard.P1OnFire) {
					commentary.text += "\nSWISH! +1";
				} else if (highScoreBall == 1) {
					commentary.text += "\nSWISH! +2";
				} else {
					commentary.text = "SWISH! +2";
				}
				// At the buzzer the swish text is replaced: +4 when on fire, +3 otherwise.
				if (clockExpired) {
					if (gameManager.scoreboard.P1OnFire) {
						commentary.text = "AT THE BUZZER! +4";
					} else {
						commentary.text = "AT THE BUZZER! +3";
					}
				}
			} else if (player == 2) {
				if (gameManager.scoreboard.P2OnFire && highScoreBall == 1) {
					commentary.text += "\nSWISH! +1";
				} else if (gameManager.scoreboard.P2OnFire) {
					commentary.text += "\nSWISH! +1";
				} else if (highScoreBall == 1) {
					commentary.text += "\nSWISH! +2";
				} else {
					commentary.text = "SWISH! +2";
				}
				if (clockExpired) {
					if (gameManager.scoreboard.P2OnFire) {
						commentary.text = "AT THE BUZZER! +4";
					} else {
						commentary.text = "AT THE BUZZER! +3";
					}
				}
			}
			// No clear is scheduled once the clock has expired, so the buzzer message stays on
			// screen.
			if (!clockExpired) {
				StartCoroutine (destroy ());
			}
		}
	}

	/// <summary>
	/// Streak mode only. Sets bank so the flag lasts until the scheduled clear runs.
	/// </summary>
	void shotBanked (int player) {

		if (gameManager.gameMode == GameManager.GameMode.streak) {
			if (highScoreBall == 1) {
				if (rainbow) {
					commentary.text += "\nRAINBOW BANK SHOT! +2XP";
				} else {
					commentary.text += "\nBANK SHOT! +1XP";
				}
			} else {
				if (rainbow) {
					commentary.text = "RAINBOW BANK SHOT! +2XP";
				} else {
					commentary.text = "BANK SHOT! +1XP";
				}
			}
			bank = true;
			StartCoroutine (destroy ());
		}
	}

	/// <summary>
	/// Streak mode only. Setting rainbow lets a swish or bank reported before the next clear show
	/// its rainbow variant.
	/// </summary>
	void shotRainbow (int player) {

		if (gameManager.gameMode == GameManager.GameMode.streak) {
			if (highScoreBall == 1) {
				commentary.text += "\nRAINBOW! +1XP";
			} else {
				commentary.text = "RAINBOW! +1XP";
			}
			rainbow = true;
			StartCoroutine (destroy ());
		}
	}

	/// <summary>
	/// Horse mode has two phases. With nothing pending, the made shot is stored and the other team
	/// is told to match it. Otherwise the shot is compared against the stored one. The hoop must be
	/// the same, and every feature the first shot had must also be present, while extra features
	/// are allowed. For example, a stored swish plus rainbow into hoop 1, answered by a plain swish
	/// into hoop 1, makes shotMatched false.
	/// </summary>
	void horseShotMade (int player, int hoop, bool swished, bool banked, bool rainbowed, bool bounced) {
		if (gameManager.gameMode == GameManager.GameMode.horse) {
			if (player == 1) {
				if (shotMatch || provingShot || retryingShot) {
					if (hoop != hoopMade) {
						shotMatched = false;
					}
					if (swish) {
						if (!swished) {
							shotMatched = false;
						}
					}
					if (bank) {
						if (!banked) {
							shotMatched = false;
						}
					}
					if (rainbow) {
						if (!rainbowed) {
							shotMatched = false;
						}
					}
					if (bounce) {
						if (!bounced) {
							shotMatched = false;
						}
					}
					// A proving shot only announces a failure, and a retry only announces a
					// success; both flags are consumed by this one shot.
					if (provingShot) {
						if (!shotMatched) {
							commentary.text = gameManager.TeamNameDisplay1.text + " DIDN'T MATCH THE SHOT!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
						}
						provingShot = false;
					} else if (retryingShot) {
						if (shotMatched) {
							commentary.text = gameManager.TeamNameDisplay1.text + " MADE THE SHOT!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
						}
						retryingShot = false;
					} else {
						// A normal mismatch gives the matcher a letter, unless a shot challenge is
						// open, in which case the player is offered a challenge or a retry.
						if (!shotMatched) {
							if (!gameManager.scoreboard.P1ShotChallenge) {
								commentary.text = gameManager.TeamNameDisplay1.text + " HAS RECEIVED A LETTER!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
							} else {
								commentary.text = "SHOT DID NOT MATCH!\nCHALLENGE THE SHOT OR TRY AGAIN";
							}
						} else if (shotMatched) {
							commentary.text = "SHOT HAS BEEN MATCHED!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
						}
					}
					// Resetting here makes the next made shot start a new first phase, and
					// restores the default of shotMatched for the next comparison.
					shotMatch = false;
					shotMatched = true;
				} else if (!shotMatch) {
					// Reached only when no comparison is pending; stores this shot's hoop and
					// features as the shot to match.
					hoopMade = hoop;
					swish = swished;
					bank = banked;
					rainbow = rainbowed;
					bounce = bounced;
					if (swished) {
						commentary.text = "SWISH!";
					} else if (banked) {
						commentary.text = "BANK SHOT!";
					} else {
						commentary.text = "SHOT MADE!";
					}
					if (rainbowed) {
						commentary.text += "\nRAINBOW!";
					}
					if (bounced) {
						commentary.text += "\nOFF THE GROUND!";
					}
					commentary.text += "\n" + gameManager.TeamNameDisplay2.text + "'S TURN TO MATCH";
					shotMatch = true;
				}
			}
			// Mirrors the player 1 branch with the two team names swapped.
			if (player == 2) {
				if (shotMatch || provingShot || retryingShot) {
					if (hoop != hoopMade) {
						shotMatched = false;
					}
					if (swish) {
						if (!swished) {
							shotMatched = false;
						}
					}
					if (bank) {
						if (!banked) {
							shotMatched = false;
						}
					}
					if (rainbow) {
						if (!rainbowed) {
							shotMatched = false;
						}
					}
					if (bounce) {
						if (!bounced) {
							shotMatched = false;
						}
					}
					if (provingShot) {
						if (!shotMatched) {
							commentary.text = gameManager.TeamNameDisplay2.text + " DIDN'T MATCH THE SHOT!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
						}
						provingShot = false;
					} else if (retryingShot) {
						if (shotMatched) {
							commentary.text = gameManager.TeamNameDisplay2.text + " MADE THE SHOT!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
						}
						retryingShot = false;
					} else {
						if (!shotMatched) {
							if (!gameManager.scoreboard.P2ShotChallenge) {
								commentary.text = gameManager.TeamNameDisplay2.text + " HAS RECEIVED A LETTER!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
							} else {
								commentary.text = "SHOT DID NOT MATCH!\nCHALLENGE THE SHOT OR TRY AGAIN";
							}
						} else if (shotMatched) {
							commentary.text = "SHOT HAS BEEN MATCHED!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
						}
					}
					shotMatch = false;
					shotMatched = true;
				} else if (!shotMatch) {
					hoopMade = hoop;
					swish = swished;
					bank = banked;
					rainbow = rainbowed;
					bounce = bounced;
					if (swished) {
						commentary.text = "SWISH!";
					} else if (banked) {
						commentary.text = "BANK SHOT!";
					} else {
						commentary.text = "SHOT MADE!";
					}
					if (rainbowed) {
						commentary.text += "\nRAINBOW!";
					}
					if (bounced) {
						commentary.text += "\nOFF THE GROUND!";
					}
					commentary.text += "\n" + gameManager.TeamNameDisplay1.text + "'S TURN TO MATCH";
					shotMatch = true;
				}
			}
		}
	}

	/// <summary>
	/// Trick shot scoring is built as text in three steps. The first chain picks a base of two or
	/// three points from direction, hoop, distance (thresholds 7.3 and 8.5), the other hoop and the
	/// wall. Bonus lines are then added, and a closing chain covers some base cases. For example,
	/// direction 1, hoop 1, distance 8.0, a swish and height 6.4 give "THREE POINTER! +3",
	/// "SWISHED! +3" and "RAINBOW! +6".
	/// </summary>
	void trickShotMade (int player, int direction, int hoop, bool swished, bool banked, bool rainbow, bool bounced, bool hitOtherHoop, bool hitWall, float height, float distance) {

		if (gameManager.gameMode == GameManager.GameMode.trickshot) {
			if (gameManager.scoreboard.newHighScore) {
				highScoreBall++;
			}
			// Once a trick shot scores, the move and shot-type controls are hidden.
			gameManager.moveButton.SetActive (false);
			gameManager.shotTypeButton.SetActive (false);
			if (direction == 1 && hoop == 1 && distance >= 7.3f) {
				if (highScoreBall == 1) {
					commentary.text += "\nTHREE POINTER! +3";
				} else {
					commentary.text = "THREE POINTER! +3";
				}
			} else if (direction == -1 && hoop == 2 && distance >= 7.3f) {
				if (highScoreBall == 1) {
					commentary.text += "\nTHREE POINTER! +3";
				} else {
					commentary.text = "THREE POINTER! +3";
				}
			} else if (direction == 1 && hoop == 2 && distance <= 8.5f && distance >= 7.3f && hitOtherHoop) {
				if (highScoreBall == 1) {
					commentary.text += "\nTHREE POINTER! +3";
				} else {
					commentary.text = "THREE POINTER! +3";
				}
			} else if (direction == -1 && hoop == 1 && distance <= 8.5f && distance >= 7.3f && hitOtherHoop) {
				if (highScoreBall == 1) {
					commentary.text += "\nTHREE POINTER! +3";
				} else {
					commentary.text = "THREE POINTER! +3";
				}
			} else if (direction == 1 && hoop == 1 && distance < 7.3f) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == -1 && hoop == 2 && distance < 7.3f) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == 1 && hoop == 2 && distance > 8.5f) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == -1 && hoop == 1 && distance > 8.5f) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == 1 && hoop == 2 && distance < 7.3f && hitOtherHoop) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == -1 && hoop == 1 && distance < 7.3f && hitOtherHoop) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (hitWall) {
				if (highScoreBall == 1) {
					commentary.text += "\nTHREE POINTER! +3";
				} else {
					commentary.text = "THREE POINTER! +3";
				}
			}
			if (swished) {
				commentary.text += "\nSWISHED! +3";
			}
			if (banked) {
				commentary.text += "\nBANK SHOT! +2";
			}
			// The rainbow bonus is the height truncated to an int and is only given above 5.0, so
			// a height of 6.9 adds +6.
			if (height > 5.0f) {
				commentary.text += "\nRAINBOW! +" + (int)height;
			}
			// Any direction and hoop pair with a distance over 8.5 counts as behind the backboard.
			if (direction == 1 && hoop == 2 && distance > 8.5f) {
				commentary.text += "\nBEHIND THE BACKBOARD! +2";
			} else if (direction == -1 && hoop == 1 && distance > 8.5f) {
				commentary.text += "\nBEHIND THE BACKBOARD! +2";
			} else if (direction == 1 && hoop == 1 && distance > 8.5f) {
				commentary.text += "\nBEHIND THE BACKBOARD! +2";
			} else if (direction == -1 && hoop == 2 && distance > 8.5f) {
				commentary.text += "\nBEHIND THE BACKBOARD! +2";
			}
			if (direction == 1 && hoop == 2 && hitOtherHoop) {
				commentary.text += "\nREVERSE SHOT! X3";
			} else if (direction == -1 && hoop == 1 && hitOtherHoop) {
				commentary.text += "\nREVERSE SHOT! X3";
			}
			if (bounced) {
				commentary.text += "\nOFF THE GROUND! X2";
			}
			if (direction == 1 && hoop == 1 && hitOtherHoop) {
				commentary.text += "\nBACK AND FORTH! X4";
			} else if (direction == -1 && hoop == 2 && hitOtherHoop) {
				commentary.text += "\nBACK AND FORTH! X4";
			}
			if (hitWall) {
				commentary.text += "\nOFF THE WALL! X5";
			}
			if (direction == 1 && hoop == 2 && distance <= 8.5f && !hitOtherHoop && !hitWall) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == -1 && hoop == 1 && distance <= 8.5f && !hitOtherHoop && !hitWall) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == 1 && hoop == 1 && distance < 0.2f && !hitOtherHoop && !hitWall) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			} else if (direction == -1 && hoop == 2 && distance < 0.2f && !hitOtherHoop && !hitWall) {
				if (highScoreBall == 1) {
					commentary.text += "\nTWO POINTER! +2";
				} else {
					commentary.text = "TWO POINTER! +2";
				}
			}
		}
	}

	/// <summary>
	/// In horse mode, a missed proving shot is announced and the flag is cleared. A missed retry
	/// only clears its flag. A miss with nothing pending gives the other team a free shot, and a
	/// missed match gives a letter or offers a challenge. shotMatch is cleared after any horse
	/// miss. In timed mode, a miss plays the crowd sound at the buzzer and clears the text at any
	/// other time.
	/// </summary>
	void shotMissed (int player) {

		if (gameManager.gameMode == GameManager.GameMode.horse) {
			if (player == 1) {
				if (provingShot) {
					commentary.text = gameManager.TeamNameDisplay1.text + " MISSED THE SHOT!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
					provingShot = false;
				} else if (retryingShot) {
					retryingShot = false;
				} else if (!shotMatch) {
					commentary.text = "SHOT MISSED!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
				} else {
					if (gameManager.scoreboard.P1ShotChallenge) {
						commentary.text = "SHOT MISSED!\nCHALLENGE THE SHOT OR TRY AGAIN";
					} else {
						commentary.text = gameManager.TeamNameDisplay1.text + " HAS RECEIVED A LETTER!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
					}
				}
			} else if (player == 2) {
				if (provingShot) {
					commentary.text = gameManager.TeamNameDisplay2.text + " MISSED THE SHOT!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
					provingShot = false;
				} else if (retryingShot) {
					retryingShot = false;
				} else if (!shotMatch) {
					commentary.text = "SHOT MISSED!\nFREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
				} else {
					if (gameManager.scoreboard.P2ShotChallenge) {
						commentary.text = "SHOT MISSED!\nCHALLENGE THE SHOT OR TRY AGAIN";
					} else {
						commentary.text = gameManager.TeamNameDisplay2.text + " HAS RECEIVED A LETTER!\nFREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
					}
				}
			}
			shotMatch = false;
		} else if (gameManager.gameMode == GameManager.GameMode.timed) {
			if (clockExpired) {
				gameManager.audioManager.crowdAwwSFX.Play ();
			} else {
				commentary.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// In trickshot mode no clear is scheduled, so the record message stays and later shot lines
	/// can be added under it.
	/// </summary>
	void newHighScore (int highScore) {
		commentary.text = "NEW HIGH SCORE!";
		if (gameManager.gameMode != GameManager.GameMode.trickshot) {
			StartCoroutine (destroy ());
		}
		gameManager.audioManager.CrowdCheer ();
	}

	/// <summary>
	/// The counter stops older timers from wiping newer text. For example, shots at 0 s and 1.5 s
	/// raise the count to 2; at 2 s it drops to 1 and nothing is cleared; at 3.5 s it reaches 0 and
	/// the text is cleared.
	/// </summary>
	IEnumerator destroy () {

		waitingToDestroy++;
		yield return new WaitForSeconds (2f);
		waitingToDestroy--;

		if (waitingToDestroy == 0) {
			// In timed mode with the clock running, a player who is on fire gets the ON FIRE line
			// back instead of a blank bubble. After the buzzer the text is kept in either case.
			if (gameManager.scoreboard.P1OnFire || gameManager.scoreboard.P2OnFire) {
				if (gameManager.gameMode == GameManager.GameMode.timed && !clockExpired) {
					commentary.text = "ON FIRE! +2";
				}
			} else {
				if (!clockExpired) {
					commentary.text = string.Empty;
				}
			}
			swish = false;
			bank = false;
			rainbow = false;
			bounce = false;
			shotMatch = false;
			shotMatched = true;
		}
	}

	/// <summary>
	/// Game start resets all state, including the record ball count, the pending clears and their
	/// counter.
	/// </summary>
	void resetBubble () {
		commentary.text = string.Empty;
		swish = false;
		bank = false;
		rainbow = false;
		bounce = false;
		shotMatch = false;
		shotMatched = true;
		provingShot = false;
		retryingShot = false;
		highScoreBall = 0;
		clockExpired = false;
		// Stopped coroutines never reach their decrement, so the counter must be zeroed by hand;
		// otherwise it would stay above 0 and block every later clear.
		StopAllCoroutines ();
		waitingToDestroy = 0;

		// In horse mode, the opening free shot goes to the team matching myRival.player.
		if (gameManager.gameMode == GameManager.GameMode.horse) {
			if (gameManager.myRival.player == 1) {
				commentary.text = "FREE SHOT FOR " + gameManager.TeamNameDisplay1.text;
			} else {
				commentary.text = "FREE SHOT FOR " + gameManager.TeamNameDisplay2.text;
			}
		}
	}

	/// <summary>
	/// Only streak mode resets on unpause, and highScoreBall is kept here, unlike in the two other
	/// reset handlers.
	/// </summary>
	void clearBubble () {
		if (gameManager.gameMode == GameManager.GameMode.streak) {
			commentary.text = string.Empty;
			swish = false;
			bank = false;
			rainbow = false;
			bounce = false;
			shotMatch = false;
			shotMatched = true;
			provingShot = false;
			retryingShot = false;
			clockExpired = false;
			StopAllCoroutines ();
			waitingToDestroy = 0;
		}
	}

	/// <summary>
	/// Performs the same full reset as resetBubble, including stopping pending clears, but shows no
	/// horse announcement.
	/// </summary>
	void retryTrickShot (int number) {
		commentary.text = string.Empty;
		swish = false;
		bank = false;
		rainbow = false;
		bounce = false;
		shotMatch = false;
		shotMatched = true;
		provingShot = false;
		retryingShot = false;
		highScoreBall = 0;
		clockExpired = false;
		StopAllCoroutines ();
		waitingToDestroy = 0;
	}

	/// <summary>
	/// The flag is consumed by the next horse made or missed event. The team named comes from
	/// myRival when its object is active, and from player2 otherwise.
	/// </summary>
	public void proveShot () {
		provingShot = true;
		if (gameManager.myRival.gameObject.activeSelf) {
			if (gameManager.myRival.player == 1) {
				commentary.text = gameManager.TeamNameDisplay1.text + " WILL ATTEMPT A SHOT FOR THE WIN!";
			} else {
				commentary.text = gameManager.TeamNameDisplay2.text + " WILL ATTEMPT A SHOT FOR THE WIN!";
			}
		} else {
			if (gameManager.player2.player == 1) {
				commentary.text = gameManager.TeamNameDisplay1.text + " WILL ATTEMPT A SHOT FOR THE WIN!";
			} else {
				commentary.text = gameManager.TeamNameDisplay2.text + " WILL ATTEMPT A SHOT FOR THE WIN!";
			}
		}
	}

	/// <summary>
	/// Uses the same team selection as proveShot; the flag is consumed by the next horse made or
	/// missed event.
	/// </summary>
	public void retryShot () {
		retryingShot = true;
		if (gameManager.myRival.gameObject.activeSelf) {
			if (gameManager.myRival.player == 1) {
				commentary.text = gameManager.TeamNameDisplay1.text + " WILL ATTEMPT TO STAY IN THE GAME!";
			} else {
				commentary.text = gameManager.TeamNameDisplay2.text + " WILL ATTEMPT TO STAY IN THE GAME!";
			}
		} else {
			if (gameManager.player2.player == 1) {
				commentary.text = gameManager.TeamNameDisplay1.text + " WILL ATTEMPT TO STAY IN THE GAME!";
			} else {
				commentary.text = gameManager.TeamNameDisplay2.text + " WILL ATTEMPT TO STAY IN THE GAME!";
			}
		}
	}

	/// <summary>
	/// Stays true until one of the reset handlers clears it. While true, made shots show buzzer
	/// text and no clears are scheduled.
	/// </summary>
	void ClockExpired () {
		clockExpired = true;
	}
}
