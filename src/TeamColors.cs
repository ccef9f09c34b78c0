using UnityEngine;

public class TeamColors : MonoBehaviour {

	public Color32 primaryTeamColor;
	public Color32 secondaryTeamColor;
	public Color32 tertiaryTeamColor;
}
