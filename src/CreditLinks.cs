/*
 * Button handlers that open two social profile pages through their app URL schemes, using
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditLinks : MonoBehaviour {

	public void FacebookLink () {
		Application.OpenURL ("fb://page/000000000000000");
	}

	public void TwitterLink () {
		Application.OpenURL ("twitter://user?screen_name=samplestudiogame");
	}

}
