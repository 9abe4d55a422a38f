/*
 * Moves the tool-grid highlight by following the highlighted cell's neighbour links, and shows the
 * selected tool's texture and localized name. It only runs while the tool selection menu is the
 * current menu. Selection itself is made by the grid cells.
 */
using UnityEngine;

public class ArenaCreatorToolSelectionMenu : MonoBehaviour
{
	public ArenaCreatorToolSelectionObject selectedObject;
	public ArenaCreatorToolSelectionObject highlightedObject;
	public GameObject currentToolGraphic;
	public TextMesh currentToolText;

    void Update()
    {
		if(ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu != ArenaCreatorGlobal.arenaCreatorManager.menuManager.toolSelectionMenu)
			return;
		
		//INPUTS

		if(ArenaCreatorGlobal.arenaCreatorManager.inputs.upPressed)
		{
			// Only one direction is taken per frame, with up first, then down, left and right.
			highlightedObject = highlightedObject.elementAbove;
		}
		else if(ArenaCreatorGlobal.arenaCreatorManager.inputs.downPressed)
		{
			highlightedObject = highlightedObject.elementBelow;
		}
		else if(ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed)
		{
			highlightedObject = highlightedObject.elementLeft;
		}
		else if(ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed)
		{
			highlightedObject = highlightedObject.elementRight;
		}

		currentToolGraphic.SetActive(true);
		// Reads selectedObject without a null check, so a selection must exist before this menu
		// opens.
		currentToolGraphic.GetComponent<Renderer>().material.mainTexture = selectedObject.GetComponent<Renderer>().material.mainTexture;
		// toolName is a key into LocalizationManager.gameTextHashTable, and the selected object
		// must also carry an ArenaCreatorToolGridObject.
		currentToolText.text = (string)LocalizationManager.gameTextHashTable[selectedObject.GetComponent<ArenaCreatorToolGridObject>().toolName];
    }
}
