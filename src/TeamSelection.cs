using UnityEngine;

/// <summary>
/// Gives P2 the colours of the chosen team; P2's items then reload against them.
/// </summary>
public class TeamSelection : MonoBehaviour {

	public delegate void TeamAction ();
	public static event TeamAction ReloadItems;

	public TeamColors teamColors;

	public void selectTeam (TeamColors team) {
		teamColors.primaryTeamColor = team.primaryTeamColor;
		teamColors.secondaryTeamColor = team.secondaryTeamColor;
		teamColors.tertiaryTeamColor = team.tertiaryTeamColor;
		if (ReloadItems != null) {
			ReloadItems ();
		}
	}
}
