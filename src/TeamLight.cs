/*
 * At start, sets this light's color to team one's or team two's color from the game manager.
 */
using UnityEngine;

public class TeamLight : MonoBehaviour {
	public bool isTeamOne;

	void Start () {
		if (isTeamOne) {
			GetComponent<Light>().color = ColorManager.GetColor(Globals.gameManager.teams[0].teamColor);
		} else {
			GetComponent<Light>().color = ColorManager.GetColor(Globals.gameManager.teams[1].teamColor);
		}
	}
}
