/*
 * While the tool selection menu is open, lets the player cycle the arena's background with left
 * and right when this object is the highlighted tool. The index lives in currentArena.gradient, so
 * it is stored with the arena itself. The chosen texture is pushed onto the icon and the sky on
 * every frame.
 */
using UnityEngine;

public class ArenaCreatorBackgroundSelection : MonoBehaviour {
	public Texture2D[] backgroundTextures;
	public GameObject underlineObject;
	public GameObject icon;
	public GameObject skyBackground;

	void Update() {
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu != ArenaCreatorGlobal.arenaCreatorManager.menuManager.toolSelectionMenu) { return; }
		bool highlighted = ArenaCreatorGlobal.arenaCreatorManager.toolSelectionMenu.highlightedObject == GetComponent<ArenaCreatorToolSelectionObject>();
		underlineObject.SetActive(highlighted);
		if (ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed) {
			if (highlighted) {
				// The index wraps around. With 4 textures, left at 0 gives 3 and right at 3 gives
				// 0. The <= test also sends a negative stored value to the last texture.
				if (ArenaCreatorManager.currentArena.gradient <= 0) { ArenaCreatorManager.currentArena.gradient = backgroundTextures.Length-1; }
				else { ArenaCreatorManager.currentArena.gradient--; }
			}
		} else if (ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed) {
			if (highlighted) {
				if (ArenaCreatorManager.currentArena.gradient >= backgroundTextures.Length-1) { ArenaCreatorManager.currentArena.gradient = 0; }
				else { ArenaCreatorManager.currentArena.gradient++; }
			}
		}
		// The texture is applied every frame and not only on change, so a gradient set elsewhere
		// shows up while this menu is open.
		icon.GetComponent<Renderer>().material.mainTexture = backgroundTextures[ArenaCreatorManager.currentArena.gradient];
		skyBackground.GetComponent<Renderer>().material.mainTexture = backgroundTextures[ArenaCreatorManager.currentArena.gradient];
	}
}
