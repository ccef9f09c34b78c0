/*
 * On each enable, waits delayTime seconds and then activates delayedObject. On disable, it
 * deactivates delayedObject at once, so the object only appears after the delay of each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DelaySetActive : MonoBehaviour {

	public float delayTime;
	public GameObject delayedObject;

	void OnEnable () {
		StartCoroutine (delaySetActive ());
	}

	IEnumerator delaySetActive () {
		yield return new WaitForSeconds (delayTime);
		delayedObject.SetActive (true);
	}

	void OnDisable () {
		delayedObject.SetActive (false);
	}
}
