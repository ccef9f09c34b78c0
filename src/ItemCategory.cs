using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One of MyRival's item categories (MyRival/BELMEVO/Face and so on). It answers the button of
/// its manager, FaceManager for Face: the shown item is put away and its key deleted, and the next
/// item, wrapping, that is neither locked nor ignored is shown and its key stored, so that
/// SaveObject shows it again on the next launch.
/// </summary>
public class ItemCategory : MonoBehaviour {

	EventInfo onClicked;
	Delegate cycle;

	void OnEnable () {
		onClicked = Type.GetType (name + "Manager").GetEvent ("OnClicked");
		cycle = Delegate.CreateDelegate (onClicked.EventHandlerType, this, "cycleItems");
		onClicked.AddEventHandler (null, cycle);
	}

	void OnDisable () {
		onClicked.RemoveEventHandler (null, cycle);
	}

	public void cycleItems () {
		int shown = -1;
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).gameObject.activeSelf) {
				shown = i;
			}
		}
		if (shown >= 0) {
			SaveObject current = transform.GetChild (shown).GetComponent<SaveObject> ();
			current.gameObject.SetActive (false);
			PlayerPrefs.DeleteKey (current.objectKey);
		}
		for (int step = 1; step <= transform.childCount; step++) {
			SaveObject next = transform.GetChild ((shown + step) % transform.childCount).GetComponent<SaveObject> ();
			if (!next.objectLocked && !next.ignoreObject) {
				next.gameObject.SetActive (true);
				PlayerPrefs.SetInt (next.objectKey, 1);
				break;
			}
		}
	}
}
