/*
 * Edits the current arena's player range, shown as "min-max". Initialize loads both bounds from
 * ArenaCreatorManager.currentArena. ConfirmNumPlayers clamps them, writes them back and redraws
 * the text. Update handles left and right presses only while this element is the last entry of
 * currentElements.
 */
using UnityEngine;

public class ArenaCreatorArenaNumPlayers : MonoBehaviour {
	public int currentNumPlayersMin;
	public int currentNumPlayersMax;
	public TextMesh numPlayersText;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public void Initialize () {
		currentNumPlayersMin = ArenaCreatorManager.currentArena.minPlayers;
		currentNumPlayersMax = ArenaCreatorManager.currentArena.maxPlayers;
		ConfirmNumPlayers();
	}

	public void ConfirmNumPlayers () {
		// The bounds are clamped separately, min to 2..8 and max to 4..10, so a range can narrow
		// at the edges. For example, 2-10 stepped left becomes 0-8, which is then clamped to 2-8.
		currentNumPlayersMin = Mathf.Clamp(currentNumPlayersMin, 2, 8);
		currentNumPlayersMax = Mathf.Clamp (currentNumPlayersMax, 4, 10);

		ArenaCreatorManager.currentArena.minPlayers = currentNumPlayersMin;
		ArenaCreatorManager.currentArena.maxPlayers = currentNumPlayersMax;

		numPlayersText.text = currentNumPlayersMin.ToString() + "-" + currentNumPlayersMax.ToString();
	}

	void Update () {
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count > 0 && ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1] == GetComponent <ArenaCreatorMenuElement>()) {
			numPlayersText.color = GetComponent <ArenaCreatorMenuElement>().selectedColor;
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
			if (ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed == true) {
				// Both bounds move by 2 together. At 2-4, a left press gives 0-2, which clamps
				// back to 2-4; at 8-10, a right press gives 10-12, which clamps back to 8-10.
				currentNumPlayersMin -= 2;
				currentNumPlayersMax -= 2;
				leftArrow.GetComponent <PlayerBox_ScrollArrow>().currentSize = 0f;
				ConfirmNumPlayers();
			}
			if (ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed == true) {
				currentNumPlayersMin += 2;
				currentNumPlayersMax += 2;
				rightArrow.GetComponent <PlayerBox_ScrollArrow>().currentSize = 0f;
				ConfirmNumPlayers();
			}
		}
		else {
			numPlayersText.color = GetComponent <ArenaCreatorMenuElement>().deselectedColor;
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
		}
	}
}
