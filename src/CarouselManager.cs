/*
 * Joins the carousel lists to the object library and the manipulator. Start fills every list and
 * gives the manipulator the first floor as its brush, and the list callbacks then change mode,
 * category or brush. selectedList records which library list the brush carousel shows, so
 * ChangeBrush can turn the carousel's index back into a prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarouselManager : MonoBehaviour {
	
	public ObjectLibrary library; // initialized in inspector
	public ObjectManipulator objManip; // initialized in inspector
	public CarouselList brushSelect; // initialized in inspector
	public CarouselList categorySelect; // initialized in inspector
	public CarouselList modeSelect; // initialized in inspector
	public CarouselList colorSelect; // initialized in inspector
	public Transform createMenu; // initialized in inspector
	
	private List<GameObject> selectedList;

	
	private void Start() {
		
		categorySelect.Populate(library.categories);
		brushSelect.Populate(library.floors);
		modeSelect.Populate(new List<string>() { "Create Mode", "Edit Mode" });
		colorSelect.Populate(library.swatches);
		
		objManip.UpdateBrush(library.floors[0]);		
		selectedList = library.floors;
	}
	
	// 0 = create mode (arrows move, +index brush)
	// 1 = edit mode (cusor moves, +index edit)
	public void ChangeMode() {
		objManip.ToggleMode();
		createMenu.FindChild("Title").GetComponent<Text>().text = objManip.InEditMode() ? "Edit" : "Create";
	}
	
	public void ChangeCategory(int index) {
		
		// The indices 0 floors, 1 walls, 2 goals and 3 obstacles must match the order of
		// library.categories; any other index leaves the brush list unchanged.
		switch (index) {
			
		case 0:
			selectedList = library.floors;
			// The prefab Populate clears the old buttons and resets the selected index to 0.
			brushSelect.Populate(library.floors);
			break;
			
		case 1:
			selectedList = library.walls;
			brushSelect.Populate(library.walls);
			break;
			
		case 2:
			selectedList = library.goals;
			brushSelect.Populate(library.goals);
			break;
			
		case 3:
			selectedList = library.obstacles;
			brushSelect.Populate(library.obstacles);
			break;
			
		}
		
	}
	
	public void ChangeBrush() {
		// The index stays valid only while selectedList is the list last given to brushSelect.
		objManip.UpdateBrush(selectedList[brushSelect.GetSelectedIndex()]);
	}
	
	public void SetMenuFocus(bool focused) {
		
		if (focused) {
			brushSelect.SetFocus(true);
			categorySelect.SetFocus(true);
			modeSelect.SetFocus(true);
		} else {
			brushSelect.SetFocus(false);
			categorySelect.SetFocus(false);
			modeSelect.SetFocus(false);
		}
		
	}
	
	public void ChangeColor() {
		
	}
	
}
