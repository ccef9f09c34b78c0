/*
 * Decides whether a customisation item is shown, using a key built from the names in its
 * hierarchy. A purchasable item needs an ObscuredPrefs value of 1 under that key, and any other
 * item needs a PlayerPrefs entry under it. An item under a root named "MyRival" can also stay
 * hidden while it is locked, until UnlockObject stores the unlock flag. When TeamSelection reloads
 * items, objects under the root "P2" rebuild the key, recompute ignoreObject from whether their
 * team color is black, and hide if the key is missing.
 */
using UnityEngine;

public class SaveObject : MonoBehaviour
{
	[HideInInspector]
	public string objectKey;
	public bool ignoreObject;

	[SerializeField]
	private bool IAP;

	public TeamColors teamColors;
	public ItemColor itemColor;

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool objectLocked = false;

	private Color32 Black = new Color32(0, 0, 0, 255);

	void OnEnable ()
	{
		TeamSelection.ReloadItems += ReloadObject;
	}

	void OnDisable ()
	{
		TeamSelection.ReloadItems -= ReloadObject;
	}

	// Awake is called when the script instance is being loaded.
	void Awake () 
	{
		// The key joins the root, grandparent, parent and own names, so the object needs at least
		// two ancestors. For example, root "A", grandparent "B", parent "C" and name "D" give
		// "ABCD".
		objectKey = transform.root.name + transform.parent.parent.name + transform.parent.name + name;

		if (IAP)	//if purchasable item
		{
			if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt (objectKey) != 1)
				gameObject.SetActive (false);
		}

		else if (!PlayerPrefs.HasKey (objectKey))
			gameObject.SetActive (false);
		
		if (transform.root.name == "MyRival")
		{
			// The unlock flag uses a shorter key without the grandparent name, the same key
			// UnlockObject writes.
			if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt (transform.root.name + transform.parent.name + name) == 1)
				objectLocked = false;

			// objectLocked keeps its inspector value unless the stored flag above has cleared it.
			if (objectLocked == true)
				gameObject.SetActive (false);
		}
	}

	public void UnlockObject()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (transform.root.name + transform.parent.name + name, 1);
		objectLocked = false;
	}

	void ReloadObject()
	{
		if(transform.root.name == "P2")
		{
			objectKey =  transform.root.name + transform.parent.parent.name + transform.parent.name + name;

			// ignoreObject is recomputed only when an ItemColor component exists. The color
			// checked is the first of primary, secondary or tertiary that is set.
			if (gameObject.GetComponent<ItemColor> () != null)
			{
				if (itemColor.primaryColor)
				{
					if (teamColors.primaryTeamColor == Black)
						ignoreObject = true;
					else
						ignoreObject = false;
				}
				else if (itemColor.secondaryColor)
				{
					if (teamColors.secondaryTeamColor == Black)
						ignoreObject = true;
					else
						ignoreObject = false;
				}
				else if (itemColor.tertiaryColor)
				{
					if (teamColors.tertiaryTeamColor == Black)
						ignoreObject = true;
					else
						ignoreObject = false;
				}
				else
					ignoreObject = false;
			}

			if(!PlayerPrefs.HasKey(objectKey))
				gameObject.SetActive (false);
		}
	}
}
