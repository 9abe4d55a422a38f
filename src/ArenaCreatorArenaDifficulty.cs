/*
 * Shows and edits the current arena's difficulty as a row of star renderers. Initialize reads the
 * value from ArenaCreatorManager.currentArena, and every change then goes through
 * ConfirmDifficulty, which clamps it, writes it back and redraws the stars. Update shows the
 * arrows and reads left and right presses only while this element is the last entry of the menu
 * manager's currentElements.
 */
using UnityEngine;

public class ArenaCreatorArenaDifficulty : MonoBehaviour {
	public int currentDifficulty;
	public Renderer[] stars;
	public Texture2D emptyStarTexture;
	public Texture2D filledStarTexture;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public Color selectedStarColor;
	public Color deselectedStarColor;

	public void Initialize () {
		currentDifficulty = ArenaCreatorManager.currentArena.difficulty;
		ConfirmDifficulty();
	}

	public void ConfirmDifficulty () {
		// The value is clamped to 0..3, and the first currentDifficulty stars get the filled
		// texture. With difficulty 2 and three stars, stars 0 and 1 are filled and star 2 stays
		// empty.
		currentDifficulty = Mathf.Clamp(currentDifficulty, 0, 3);
		ArenaCreatorManager.currentArena.difficulty = currentDifficulty;
		for (int i = 0; i < stars.Length; i ++) {
			if (i < currentDifficulty) {
				stars[i].material.mainTexture = filledStarTexture;
			}
			else {
				stars[i].material.mainTexture = emptyStarTexture;
			}
		}
	}

	void Update () {
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count > 0 && ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1] == GetComponent <ArenaCreatorMenuElement>()) {
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
			for (int i = 0; i < stars.Length; i ++) {
				stars[i].material.SetColor ("_TintColor", selectedStarColor);
			}
			if (ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed == true) {
				currentDifficulty --;
				leftArrow.GetComponent <PlayerBox_ScrollArrow>().currentSize = 0f;
				ConfirmDifficulty();
			}
			if (ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed == true) {
				currentDifficulty ++;
				rightArrow.GetComponent <PlayerBox_ScrollArrow>().currentSize = 0f;
				ConfirmDifficulty();
			}
		}
		else {
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
			for (int i = 0; i < stars.Length; i ++) {
				stars[i].material.SetColor ("_TintColor", deselectedStarColor);
			}
		}
	}
}
