/*
 * Tints this renderer with a team's color and enables only the effect object matching it; FIRE,
 * GLITTER, TOXIC, GOLD and STROBE each have one, and any other color shows none.
 */
using UnityEngine;
public class PlayerSelection_TeamColor : MonoBehaviour {
	public int teamNumber;

	public GameObject fire;
	public GameObject sparkles;
	public GameObject toxic;
	public GameObject gold;
	public GameObject neon;
	
	private TeamColor currentTeamColor;

	// Update is called once per frame
	void Update () {
		// Here teamNumber 1 reads ColorManager.team1Color and any other value reads team2Color.
		if(teamNumber == 1){
			currentTeamColor							= ColorManager.team1Color;
		}else{
			currentTeamColor							= ColorManager.team2Color;
		}

		GetComponent<Renderer>().material.color			= ColorManager.GetColor(currentTeamColor);

		fire.SetActive(currentTeamColor == TeamColor.FIRE);
		sparkles.SetActive(currentTeamColor == TeamColor.GLITTER);
		toxic.SetActive(currentTeamColor == TeamColor.TOXIC);
		gold.SetActive(currentTeamColor == TeamColor.GOLD);
		neon.SetActive(currentTeamColor == TeamColor.STROBE);
	}
}
