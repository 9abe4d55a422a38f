/*
 * Holds one option value with left and right arrows, linked to neighbours above and below for
 * vertical navigation. Scroll changes and clamps the value and pulses an arrow; Update shows the
 * arrows and the selected title color only on the scroller the options manager has selected.
 */
using UnityEngine;

public class PlayerSelectionOptions_Scroller : MonoBehaviour {
	public PlayerSelectionOptions_Scroller scrollerAbove;
	public PlayerSelectionOptions_Scroller scrollerBelow;

	public int currentValue;
	public int minValue;
	public int maxValue;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public TextMesh titleText;

	public Color selectedColor;
	public Color unselectedColor;

	public void Scroll(int scrollAmount){
		currentValue					+= scrollAmount;
		// Keeps the value inside minValue..maxValue; with value 9 and max 10, Scroll(3) gives 10.
		currentValue					= Mathf.Clamp(currentValue, minValue, maxValue);

		// A zero or negative amount pulses the left arrow.
		if(scrollAmount > 0){
			rightArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize			= 0.25f;
		}else{
			leftArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize				= 0.25f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(MenuGlobals.menuManager.playerSelectionOptions_Manager.currentlySelectedScroller == this){
			titleText.color			= selectedColor;
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
		}else{
			titleText.color			= unselectedColor;
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
		}
	}
}
