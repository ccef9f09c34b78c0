using UnityEngine;

/// <summary>
/// One of the two shooters. A shot takes the first free ball of the pool and sends it from where
/// the player stands toward the net the player faces: P1Net for player 1, P2Net for player 2. An AI
/// player plays knockout by itself, with one ball of its own in play at a time.
/// </summary>
public class Player : MonoBehaviour {

	public GameManager gameManager;
	public Basketballs basketballs;
	public int player = 1;
	public bool freeAim;
	public bool isAI;

	bool bounceShot;
	float lastAngle;
	float lastPower;
	bool lastBounce;
	Vector3 lastPosition;
	float idleTime;

	/// <summary>
	/// The AI shoots once it has had no ball of its own in play for 2 s.
	/// </summary>
	void Update () {
		if (isAI && gameManager.gameStart && gameManager.gameMode == GameManager.GameMode.knockout) {
			if (basketballs.basketballs.Exists (b => b.activeSelf && b.GetComponent<Basketball> ().player == player)) {
				idleTime = 0f;
			} else {
				idleTime += Time.deltaTime;
				if (idleTime >= 2f) {
					idleTime = 0f;
					shoot (Random.Range (50f, 60f), Random.Range (9f, 11f));
				}
			}
		}
	}

	/// <summary>
	/// angle is in degrees above the ground; power is the speed the ball leaves with.
	/// </summary>
	public void shoot (float angle, float power) {
		if (gameManager.gameStart) {
			lastAngle = angle;
			lastPower = power;
			lastBounce = bounceShot;
			lastPosition = transform.position;
			launch (false);
		}
	}

	/// <summary>
	/// Sends the last shot again as a replay ball.
	/// </summary>
	public void replayShot () {
		launch (true);
	}

	public void changeShotType () {
		bounceShot = !bounceShot;
	}

	void launch (bool replay) {
		GameObject ball = basketballs.basketballs.Find (b => !b.activeSelf);
		if (ball == null) {
			return;
		}
		Basketball basketball = ball.GetComponent<Basketball> ();
		int direction = player == 1 ? 1 : -1;
		basketball.player = player;
		basketball.isP2 = player == 2;
		basketball.shotDirection = direction;
		basketball.shotAngle = lastAngle;
		basketball.shotPower = new Vector3 (Mathf.Cos (lastAngle * Mathf.Deg2Rad) * lastPower * direction, Mathf.Sin (lastAngle * Mathf.Deg2Rad) * lastPower, 0f);
		basketball.shotDistance = Mathf.Abs (GameObject.FindWithTag (direction == 1 ? "P1Net" : "P2Net").transform.position.x - lastPosition.x);
		basketball.bounceAllowed = lastBounce;
		basketball.replayBall = replay;
		ball.transform.position = lastPosition;
		ball.SetActive (true);
		ball.GetComponent<Rigidbody2D> ().velocity = basketball.shotPower;
	}
}
