/*
 * Shows one tool cell in the tool selection grid while that menu is open. It outlines itself when
 * highlighted and makes itself the selected cell on an A press. It tints itself and pulses its
 * scale while selected. Highlight and selection are checked against the
 * ArenaCreatorToolSelectionObject on the same GameObject, so both components must be attached
 * together.
 */
using UnityEngine;

public class ArenaCreatorToolGridObject : MonoBehaviour
{
	public GameObject outlineObject;
	public Color selectedColor, deselectedColor;
	public string toolName;
	public ArenaTile.TileType type;

	public void SelectElement ()
	{
		ArenaCreatorGlobal.arenaCreatorManager.toolSelectionMenu.selectedObject = ArenaCreatorGlobal.arenaCreatorManager.toolSelectionMenu.highlightedObject;
		// Only the tile type is copied, so the brush keeps its current color, layer and direction.
		ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type = type;
	}

    void Update()
    {
		if(ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu != ArenaCreatorGlobal.arenaCreatorManager.menuManager.toolSelectionMenu)
			return;

		bool highlighted = ArenaCreatorGlobal.arenaCreatorManager.toolSelectionMenu.highlightedObject == GetComponent<ArenaCreatorToolSelectionObject>();

		outlineObject.SetActive(highlighted);
		if(ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed && highlighted)
		{
			SelectElement();
		}

		// This runs after the possible SelectElement call, so a cell picked this frame gets the
		// selected color at once.
		bool selected = ArenaCreatorGlobal.arenaCreatorManager.toolSelectionMenu.selectedObject == GetComponent<ArenaCreatorToolSelectionObject>();

		GetComponent<Renderer>().material.color = selected ? selectedColor : deselectedColor;

		if(selected)
		{
			// Feeds Map.map a sine of time at 6.5 radians per second, with ranges -1..1 and
			// 0.6..0.725, so the selected cell pulses at or above the resting 0.6.
			transform.localScale = Vector3.one * Map.map (Mathf.Sin (Time.time * 6.5f), -1, 1, 0.6f, 0.725f);
		}
		else 
		{
			transform.localScale = Vector3.one * 0.6f;
		}
	}
}
