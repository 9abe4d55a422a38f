/*
 * Shows one team's AI count as a row of circles. Each frame it reads its scroller's value,
 * activates that many circles, tints them by team and selection, eases the group's scale and
 * position toward targets derived from the value, and fades in a none text when the count is zero.
 */
using UnityEngine;

public class PlayerSelectionOptions_AICircles : MonoBehaviour {
	public PlayerSelectionOptions_AICircle[] circles;
	public PlayerSelectionOptions_Scroller scroller;
	public AnimationCurve slideCurve;

	public TextMesh noneText;
	public AnimationCurve textFadeCurve;
	private float textFadeCurrentOpacity = 0;
	private float textFadeSpeed = 6;
	public Color noneTextColor;

	public int teamNumber;
	public TextMesh titleText;

	// Update is called once per frame
	void Update () {
		for(int i = 0; i < circles.Length; i++){
			// Circles with an index below the value are shown; a value of 3 shows circles 0, 1 and
			// 2.
			if(i < scroller.currentValue){
				circles[i].ActivateCircle(true);
			}else{
				circles[i].ActivateCircle(false);
			}

			// teamNumber 0 uses ColorManager.team1Color and any other value team2Color; when this
			// scroller is not selected the color is blended a quarter of the way to white.
			if(MenuGlobals.menuManager.playerSelectionOptions_Manager.currentlySelectedScroller == scroller){
				if(teamNumber == 0){
					circles[i].GetComponent<Renderer>().material.color = ColorManager.GetColor(ColorManager.team1Color);
				}else{
					circles[i].GetComponent<Renderer>().material.color = ColorManager.GetColor(ColorManager.team2Color);
				}
			}else{
				if(teamNumber == 0){
					circles[i].GetComponent<Renderer>().material.color = Color.Lerp(ColorManager.GetColor(ColorManager.team1Color), Color.white, 0.25f);
				}else{
					circles[i].GetComponent<Renderer>().material.color = Color.Lerp(ColorManager.GetColor(ColorManager.team2Color), Color.white, 0.25f);
				}
			}
		}

		// The value is passed to Map.map with 0 paired to scale 3 and 10 to scale 1; lerping by
		// deltaTime times 7 eases toward it instead of jumping.
		transform.localScale			= Vector3.Lerp(transform.localScale, Vector3.one * Map.map(scroller.currentValue, 0, 10, 3, 1), Time.deltaTime * 7f);

		// The value is passed with 10 paired to 0 and 1 to 1, shaped by slideCurve, then paired
		// from 0..1 to an x offset of 0..32, while y stays at -6.25.
		float targetOffset				= Map.map(slideCurve.Evaluate(Map.map(scroller.currentValue, 10, 1, 0, 1)), 0, 1, 0, 32);
		transform.localPosition			= Vector3.Lerp(transform.localPosition, new Vector3(targetOffset, -6.25f, 0), Time.deltaTime * 7f);

		// The none text fades in at textFadeSpeed per second only while the count is zero or less.
		if(scroller.currentValue <= 0){
			textFadeCurrentOpacity		= Mathf.MoveTowards(textFadeCurrentOpacity, 1, Time.deltaTime * textFadeSpeed);
		}else{
			textFadeCurrentOpacity		= Mathf.MoveTowards(textFadeCurrentOpacity, 0, Time.deltaTime * textFadeSpeed);
		}

		if(MenuGlobals.menuManager.playerSelectionOptions_Manager.currentlySelectedScroller == scroller){
			if(teamNumber == 0){
				noneTextColor			= ColorManager.GetColor(ColorManager.team1Color);
			}else{
				noneTextColor			= ColorManager.GetColor(ColorManager.team2Color);
			}
		}else{
			if(teamNumber == 0){
				noneTextColor			= Color.Lerp(ColorManager.GetColor(ColorManager.team1Color), Color.white, 0.25f);
			}else{
				noneTextColor			= Color.Lerp(ColorManager.GetColor(ColorManager.team2Color), Color.white, 0.25f);
			}
		}

		// Set after the color is chosen so the fade opacity replaces the alpha that came with the
		// team color.
		noneTextColor.a					= textFadeCurrentOpacity;

		noneText.color					= noneTextColor;

		// Only team numbers 0 and 1 write the title.
		if(teamNumber == 0){
			titleText.text				= "A.I.s";
		}else if(teamNumber == 1){
			titleText.text				= "A.I.s";
		}
	}
}
