using UnityEngine;

/// <summary>
/// Colors and names one team's heading on the options panel: full team color when any of its
/// scrollers is selected, a tint a quarter toward white otherwise, with text built from the
/// localized color name plus Team.
/// </summary>
public class PlayerSelectionOptions_Title : MonoBehaviour {
	public int teamNumber;
	public PlayerSelectionOptions_Scroller[] scrollers;

	// Update is called once per frame
	void Update () {
		bool isColor			= false;
		for(int i = 0; i < scrollers.Length; i++){
			if(MenuGlobals.menuManager.playerSelectionOptions_Manager.currentlySelectedScroller == scrollers[i]){
				isColor			= true;
			}
		}

		if(isColor){
			if(teamNumber == 0){
				GetComponent<TextMesh>().color			= ColorManager.GetColor(ColorManager.team1Color);
			}else{
				GetComponent<TextMesh>().color			= ColorManager.GetColor(ColorManager.team2Color);
			}
		}else{
			if(teamNumber == 0){
				GetComponent<TextMesh>().color			= Color.Lerp(ColorManager.GetColor(ColorManager.team1Color), Color.white, 0.25f);
			}else{
				GetComponent<TextMesh>().color			= Color.Lerp(ColorManager.GetColor(ColorManager.team2Color), Color.white, 0.25f);
			}
		}
		if(teamNumber == 0){
			// The key is color_ plus the lowercased color string from ColorManager; teamNumber 0
			// reads team1Color and any other value team2Color.
			GetComponent<TextMesh>().text				= (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team1Color).ToLower()] + " Team";
		}else{
			GetComponent<TextMesh>().text				= (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team2Color).ToLower()] + " Team";
		}
	}
}
