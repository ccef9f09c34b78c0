using UnityEngine;

/// <summary>
/// Which of the team's colours an item is drawn in.
/// </summary>
public class ItemColor : MonoBehaviour {

	public bool primaryColor;
	public bool secondaryColor;
	public bool tertiaryColor;
}
