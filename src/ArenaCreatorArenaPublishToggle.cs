/*
 * Checkbox for the current arena's published flag. Initialize reads the flag from currentArena. An
 * A press while this element is the last entry of currentElements flips the flag, and
 * ConfirmPublishState writes it back and swaps between the checked and unchecked textures.
 */
using UnityEngine;

public class ArenaCreatorArenaPublishToggle : MonoBehaviour {
	public bool publishState;
	public GameObject checkboxObject;
	public Texture2D uncheckedBox;
	public Texture2D checkedBox;

	public Color selectedColor;
	public Color deselectedColor;

	public void Initialize () {
		publishState = ArenaCreatorManager.currentArena.published;
		ConfirmPublishState ();
	}

	public void ConfirmPublishState () {
		ArenaCreatorManager.currentArena.published = publishState;
		if (publishState == true) {
			checkboxObject.GetComponent <Renderer>().material.mainTexture = checkedBox;
		}
		else {
			checkboxObject.GetComponent <Renderer>().material.mainTexture = uncheckedBox;
		}
	}

	void Update () {
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count > 0 && ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1] == GetComponent <ArenaCreatorMenuElement>()) {
			if (ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed == true) {
				publishState = !publishState;
				ConfirmPublishState();
			}
			// The tint is set to the selected or deselected color every frame, so focus changes
			// show up at once.
			checkboxObject.GetComponent <Renderer>().material.SetColor ("_TintColor", selectedColor);
		}
		else {
			checkboxObject.GetComponent <Renderer>().material.SetColor ("_TintColor", deselectedColor);
		}
	}
}
