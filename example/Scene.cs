/*
 * Build first clears the command tracker, then makes every root inactive so that no script wakes
 * while references are being wired. It adds the game's components, sets hand-wired fields, and
 * lets Fill give each remaining null field a singleton or a named child. It then sets start texts,
 * hides screens, activates the roots in creation order and runs one zero-length frame. Get and
 * Find search Engine.Objects and return the first match, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the engine would load it: every script of the game on its
/// object, tags and references wired, and every UI field left unset given an object named after
/// the field. The roots wake in the order they are made, so Scoreboard is enabled before
/// Commentary.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Each name yields a "&lt;name&gt;Manager" component on Menu and an item category under
	/// MyRival/BELMEVO. ItemCategory resolves its manager from its own object name, so these names
	/// must match the manager types.
	/// </summary>
	static readonly string[] categories = { "Face", "FacialHair", "HairStyle", "HairColor", "HairFade", "SkinColor", "HeadAcc", "FrArmAcc", "BkArmAcc", "FrLegAcc", "BkLegAcc", "Shoes", "Socks", "Uniform", "PlayerName" };
	/// <summary>
	/// These are the field types Fill creates a child for; a null field of any other type stays
	/// null.
	/// </summary>
	static readonly Type[] filled = { typeof (GameObject), typeof (Text), typeof (Image), typeof (AudioSource), typeof (SpriteRenderer), typeof (ParticleSystem), typeof (Sprite) };
	/// <summary>
	/// Find returns the AudioSource objects that Fill created for fields with these names. If a
	/// name has no object, Find returns null and GetComponent throws.
	/// </summary>
	static readonly string[] looping = { "menuMusic", "gameMusic", "gameMusicWinter", "largeCrowd" };

	public static void Build ()
	{
		// A relaunch would otherwise keep tracking balls, and the live ball, of the unloaded
		// scene.
		Commands.Reset ();
		var roots = new List<GameObject> ();
		// Every root starts inactive, and roots keeps creation order, which is the order in which
		// they are activated at the end.
		GameObject Root (string name, string tag = "Untagged")
		{
			var root = new GameObject (name) { tag = tag };
			root.SetActive (false);
			roots.Add (root);
			return root;
		}

		var camera = Root ("Main Camera", "MainCamera");
		camera.transform.position = new Vector3 (0f, 2.5f, -10f);
		camera.AddComponent<Camera> ();
		var gameManager = Root ("GameManager", "gameManager").AddComponent<GameManager> ();
		var audioManager = Root ("AudioManager", "audioManager").AddComponent<AudioManager> ();
		var scoreboard = Root ("Scoreboard", "scoreboard").AddComponent<Scoreboard> ();
		var commentary = Root ("Commentary").AddComponent<Commentary> ();
		Root ("Clock").AddComponent<Clock> ();
		var menu = Root ("Menu").AddComponent<Menu> ();
		menu.gameObject.AddComponent<GameOptions> ();
		var teamSelection = menu.gameObject.AddComponent<TeamSelection> ();
		menu.gameObject.AddComponent<GooglePlayFunctions> ();
		menu.gameObject.AddComponent<CreditLinks> ();
		menu.gameObject.AddComponent<CourtSelection> ();
		menu.gameObject.AddComponent<DebugTools> ();
		// The assembly-qualified name resolves, for example, FaceManager from the Game assembly.
		foreach (var category in categories)
			Add (menu.gameObject, Type.GetType (category + "Manager, Game"));
		var services = Root ("Services");
		services.AddComponent<UnityAds> ();
		var store = services.AddComponent<UnityIAP> ();
		services.AddComponent<EveryplayFunctions> ();
		var background = Root ("Background").AddComponent<Background> ();
		background.pressTable = Root ("PressTable");
		background.pressTable.AddComponent<PressTable> ();
		Root ("HorseShots").AddComponent<HorseShots> ();
		Root ("HairColors").AddComponent<HairColors> ().gameObject.AddComponent<HairColorPreset> ();
		Root ("P1Net", "P1Net").AddComponent<Animator> ().transform.position = new Vector3 (6f, 3.5f);
		Root ("P2Net", "P2Net").AddComponent<Animator> ().transform.position = new Vector3 (-6f, 3.5f);
		Root ("ballIndicator", "ballIndicator");

		// The ball prefab: active, under a holder that never wakes.
		var ball = new GameObject ("Basketball");
		// The holder is made inactive before the ball gets its scripts, so none of them wake.
		ball.transform.parent = Root ("Prefabs").transform;
		ball.AddComponent<SpriteRenderer> ();
		ball.AddComponent<Rigidbody2D> ();
		ball.AddComponent<Basketball> ().Collider = ball.AddComponent<CircleCollider2D> ();
		var basketballs = Root ("Basketballs").AddComponent<Basketballs> ();
		basketballs.ballType = ball;

		// MyRival is player 1 at x = -2 and the AI P2 is player 2 at x = 2; GameManager.Start may
		// swap these numbers from prefs.
		gameManager.myRival = Player (Root ("MyRival"), 1, false, -2f);
		gameManager.player2 = Player (Root ("P2"), 2, true, 2f);
		var belmevo = Child (gameManager.myRival.gameObject, "BELMEVO");
		foreach (var category in categories) {
			var items = Child (belmevo, category);
			items.AddComponent<ItemCategory> ();
			// This makes Face1, Face2 and Face3, and so on; the third is locked, so cycleItems
			// skips it.
			for (int i = 1; i <= 3; i++)
				Item (items, category + i).objectLocked = i == 3;
		}
		// Select is lazy, so the lookups run during AddRange, when HairStyle1 to HairStyle3
		// already exist.
		var hair = Enumerable.Range (1, 3).Select (i => Find ("HairStyle" + i).GetComponent<SpriteRenderer> ());
		Find ("HeadAcc2").AddComponent<Hat> ().hair.AddRange (hair);
		var moneyball = Item (Child (belmevo, "Basketball"), "Moneyball");
		// IAP is a non-public instance field, so it can only be set to true from here through
		// reflection.
		typeof (SaveObject).GetField ("IAP", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (moneyball, true);

		// This single TeamColors on P2 is shared by all three uniform parts; each part's ItemColor
		// flags which of its three colours the part uses.
		teamSelection.teamColors = gameManager.player2.gameObject.AddComponent<TeamColors> ();
		var uniform = Child (Child (gameManager.player2.gameObject, "BELMEVO"), "Uniform");
		foreach (var part in new[] { "Jersey", "Shorts", "Trim" }) {
			var item = Item (uniform, part);
			item.teamColors = teamSelection.teamColors;
			item.itemColor = item.gameObject.AddComponent<ItemColor> ();
			item.itemColor.primaryColor = part == "Jersey";
			item.itemColor.secondaryColor = part == "Shorts";
			item.itemColor.tertiaryColor = part == "Trim";
		}
		var teams = Root ("Teams");
		Team (teams, "Red", new Color32 (200, 16, 46, 255), new Color32 (255, 255, 255, 255), new Color32 (0, 0, 0, 255));
		Team (teams, "Blue", new Color32 (0, 45, 98, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 184, 28, 255));

		// Buying the MONEYBALL card lists the Moneyball item as the object to unlock.
		var cards = menu.cardShop = Child (menu.gameObject, "cardShop");
		store.moneyball = Card (cards, "MONEYBALL");
		store.moneyball.itemsToUnlock = new[] { moneyball.gameObject };
		Card (cards, "10CREDITS");
		Card (cards, "25CREDITS");

		commentary.gameManager = gameManager;
		// Commentary and GameManager write to the same Text.
		commentary.commentary = gameManager.commentaryText = Child (commentary.gameObject, "commentary").AddComponent<Text> ();
		menu.tutorialScreen = Child (menu.gameObject, "tutorialScreen");
		menu.tutorialPage = Child (menu.tutorialScreen, "tutorialPage");
		menu.movementTutorialPage = Child (menu.tutorialScreen, "movementTutorialPage");
		var gameOverScreen = menu.gameOverScreen = Child (menu.gameObject, "gameOverScreen");
		gameOverScreen.AddComponent<DelaySetActive> ().delayTime = 1f;

		// Order matters: Fill takes the first instance of a field's type, so a field typed
		// MonoBehaviour would get gameManager.
		var singletons = new object[] { gameManager, audioManager, scoreboard, menu, basketballs };
		// ToList snapshots the components first, so the children that Fill adds are not filled in
		// turn.
		foreach (var component in Engine.Objects.SelectMany (o => o.GetComponents<Component> ()).ToList ())
			Fill (component, singletons);

		// These Text fields exist only once Fill has run.
		gameManager.TeamNameDisplay1.text = "HOME";
		gameManager.TeamNameDisplay2.text = "AWAY";
		scoreboard.horseModeText.text = "LENGTH: HORSE";
		background.locationText.text = "ARENA";
		// This hides them before any root wakes; delayedObject is the child that Fill made.
		foreach (var hidden in new[] { menu.tutorialScreen, menu.gameOverScreen, menu.nextCredit, menu.cardShop, gameManager.replayShotButton, gameOverScreen.GetComponent<DelaySetActive> ().delayedObject })
			hidden.SetActive (false);
		foreach (var name in looping)
			Find (name).GetComponent<AudioSource> ().loop = true;

		// Prefabs stays inactive so the ball prefab never wakes. P2 stays off until resetGame
		// shows it for knockout.
		foreach (var root in roots.Where (r => r.name != "Prefabs" && r.name != "P2"))
			root.SetActive (true);
		audioManager.menuMusic.Play ();
		audioManager.largeCrowd.Play ();
		// Advances one frame without letting game time pass.
		Engine.Frame (0f);
	}

	public static T Get<T> () where T : Component
	{
		return Engine.Objects.Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
	}

	public static GameObject Find (string name)
	{
		// Matches inactive objects too; null if none.
		return Engine.Objects.FirstOrDefault (o => o.name == name);
	}

	static Component Add (GameObject gameObject, Type type)
	{
		// Calls the generic AddComponent<T> with a type known only at run time.
		return (Component)typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (type).Invoke (gameObject, null);
	}

	static GameObject Child (GameObject parent, string name)
	{
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	static Player Player (GameObject root, int number, bool isAI, float x)
	{
		root.transform.position = new Vector3 (x, 0f);
		var player = root.AddComponent<Player> ();
		player.player = number;
		player.isAI = isAI;
		return player;
	}

	/// <summary>
	/// Each item is a named child with a SpriteRenderer and a SaveObject.
	/// </summary>
	static SaveObject Item (GameObject category, string name)
	{
		var item = Child (category, name);
		item.AddComponent<SpriteRenderer> ();
		return item.AddComponent<SaveObject> ();
	}

	static void Team (GameObject teams, string name, Color32 primary, Color32 secondary, Color32 tertiary)
	{
		var team = Child (teams, name).AddComponent<TeamColors> ();
		team.primaryTeamColor = primary;
		team.secondaryTeamColor = secondary;
		team.tertiaryTeamColor = tertiary;
	}

	static CardObject Card (GameObject cards, string product)
	{
		var card = Child (cards, product).AddComponent<CardObject> ();
		card.productName = product;
		return card;
	}

	/// <summary>
	/// A field left unset is given the scene's one GameManager, AudioManager, Scoreboard, Menu or
	/// Basketballs, or else, for an object, UI part, sound, sprite or effect, a new child named after the field.
	/// </summary>
	static void Fill (Component component, object[] singletons)
	{
		// Only fields that Unity would serialize: public ones or ones marked SerializeField.
		var fields = component.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where (f => f.IsPublic || f.IsDefined (typeof (SerializeField)));
		// Fields already wired above keep their values.
		foreach (var field in fields.Where (f => f.GetValue (component) == null)) {
			// A GameManager field gets gameManager; a Text field, with no singleton match, gets a
			// new child named after the field holding a Text.
			var singleton = singletons.FirstOrDefault (field.FieldType.IsInstanceOfType);
			if (singleton != null)
				field.SetValue (component, singleton);
			else if (field.FieldType == typeof (Sprite))
				field.SetValue (component, new Sprite { name = field.Name });
			else if (field.FieldType == typeof (GameObject))
				field.SetValue (component, Child (component.gameObject, field.Name));
			else if (filled.Contains (field.FieldType))
				field.SetValue (component, Add (Child (component.gameObject, field.Name), field.FieldType));
		}
	}
}
