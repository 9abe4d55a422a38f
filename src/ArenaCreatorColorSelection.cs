/*
 * While the tool selection menu is open, cycles currentColor with left and right when this object
 * is highlighted. Every frame it pushes tileColors[currentColor] into the current brush and
 * colors[currentColor] onto the icon. The two arrays are read with the same index, so colors needs
 * at least as many entries as tileColors.
 */
using UnityEngine;

public class ArenaCreatorColorSelection : MonoBehaviour {
	public ArenaTile.TileColor[] tileColors;
	public Color[] colors;
	public int currentColor;
	public GameObject underlineObject;
	public GameObject icon;

	void Update() {
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu != ArenaCreatorGlobal.arenaCreatorManager.menuManager.toolSelectionMenu) { return; }
		bool highlighted = ArenaCreatorGlobal.arenaCreatorManager.toolSelectionMenu.highlightedObject == GetComponent<ArenaCreatorToolSelectionObject>();
		underlineObject.SetActive(highlighted);
		if (ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed) {
			if (highlighted) {
				// Wraps the same way as the background: with 5 colours, left at 0 gives 4 and
				// right at 4 gives 0.
				if (currentColor <= 0) { currentColor = tileColors.Length-1; }
				else { currentColor--; }
			}
		} else if (ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed) {
			if (highlighted) {
				if (currentColor >= tileColors.Length-1) { currentColor = 0; }
				else { currentColor++; }
			}
		}
		// The brush colour is set every frame while this menu is open, so it overrides any other
		// change to it made during that time.
		ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.color = tileColors[currentColor];
		icon.GetComponent<Renderer>().material.color = colors[currentColor];
	}
}
