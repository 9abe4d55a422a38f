/*
 * Sets this text mesh each frame to a team's localized color name plus Team; teamNumber 0 uses
 * team1Color, 1 uses team2Color, and other values leave the text unchanged.
 */
using UnityEngine;

public class PlayerSelection_TeamName : MonoBehaviour {
	public int teamNumber;

	// Update is called once per frame
	void Update () {
		if(teamNumber == 0){
			GetComponent<TextMesh>().text				= (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team1Color).ToLower()] + " Team";
		}else if(teamNumber == 1){
			GetComponent<TextMesh>().text				= (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team2Color).ToLower()] + " Team";
		}

	}
}
