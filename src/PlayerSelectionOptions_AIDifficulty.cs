using UnityEngine;

/// <summary>
/// Shows one team's AI difficulty as a set of text meshes where only the one at the scroller's
/// value stays visible. Each frame it slides the group along x from the value, gives every text the
/// team color (lighter when unselected), fades each text's alpha, then sets the localized title.
/// </summary>
public class PlayerSelectionOptions_AIDifficulty : MonoBehaviour {
	public PlayerSelectionOptions_Scroller scroller;
	public TextMesh[] difficultyTexts;

	public int teamNumber;
	public TextMesh titleText;

	// Update is called once per frame
	void Update () {
		// The value is passed to Map.map with 0 paired to x 0 and 1 to x -10.
		transform.localPosition			= Vector3.Lerp(transform.localPosition, new Vector3(Map.map(scroller.currentValue, 0, 1, 0, -10), 0, 0), Time.deltaTime * 10);

		for(int i = 0; i < difficultyTexts.Length; i++){
			// Starting from the text's current color keeps its alpha, so the MoveTowards below
			// fades over several frames at 6 per second.
			Color targetColor			= difficultyTexts[i].color;
			Color myTeamColor			= new Color();

			if(MenuGlobals.menuManager.playerSelectionOptions_Manager.currentlySelectedScroller == scroller){
				if(teamNumber == 0){
					myTeamColor			= ColorManager.GetColor(ColorManager.team1Color);
				}else{
					myTeamColor			= ColorManager.GetColor(ColorManager.team2Color);
				}
			}else{
				if(teamNumber == 0){
					myTeamColor			= Color.Lerp(ColorManager.GetColor(ColorManager.team1Color), Color.white, 0.25f);
				}else{
					myTeamColor			= Color.Lerp(ColorManager.GetColor(ColorManager.team2Color), Color.white, 0.25f);
				}
			}

			targetColor.r				= myTeamColor.r;
			targetColor.g				= myTeamColor.g;
			targetColor.b				= myTeamColor.b;

			if(i == scroller.currentValue){
				targetColor.a			= Mathf.MoveTowards(targetColor.a, 1,  Time.deltaTime * 6f);
			}else{
				targetColor.a			= Mathf.MoveTowards(targetColor.a, 0,  Time.deltaTime * 6f);
			}

			difficultyTexts[i].color	= targetColor;
		}

		// Looks up the menu_aidifficulty key in the localization table every frame.
		titleText.text					= (string)LocalizationManager.gameTextHashTable["menu_aidifficulty"];
	}
}
