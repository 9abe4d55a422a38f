/*
 * Shows a see-through preview of the current brush tile under the cursor while the creator is in
 * BRUSH or BRUSHBOX state, and hides the renderer otherwise. Each frame it looks up the tile data
 * by brush type, then takes its mesh, a rotation from the brush direction, and one or two
 * transparent materials. Materials that use colour are tinted with the brush colour at alpha
 * 0.666.
 */
using UnityEngine;

public class ArenaCreatorCursorGhost : MonoBehaviour {
	void Update() {
		if (ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.BRUSH || ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.BRUSHBOX) {
			ArenaTileData t = ArenaCreatorGlobal.arenaCreatorManager.tileData[(int)ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type];
			GetComponent<Renderer>().enabled = true;
			GetComponent<MeshFilter>().mesh = t.tileMesh;
			// The direction's enum value is multiplied by 90 degrees about z. For example, a value
			// of 2 gives 180°.
			transform.rotation = Quaternion.Euler(0, 0, 90 * (int)ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.direction);
			if (t.tileMaterialSecondaryTransparent == null) {
				Material[] newTransparentMats = new Material[1];
				newTransparentMats[0] = t.tileMaterialTransparent;
				if (t.useColorOnPrimary) {
					Color newColor = ArenaCreatorGlobal.arenaCreatorManager.tileColors[(int)ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.color];
					newColor.a = 0.666f;
					// The array element is the same object as t.tileMaterialTransparent, so the
					// tint is written onto the material held in the tile data.
					newTransparentMats[0].color = newColor;
				}
				GetComponent<Renderer>().materials = newTransparentMats;
			} else {
				// Tile data with a secondary transparent material gets a second slot, and each
				// slot is tinted only if its own use-colour flag is set.
				Material[] newTransparentMats = new Material[2];
				newTransparentMats[0] = t.tileMaterialTransparent;
				newTransparentMats[1] = t.tileMaterialSecondaryTransparent;
				if (t.useColorOnPrimary) {
					Color newColor = ArenaCreatorGlobal.arenaCreatorManager.tileColors[(int)ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.color];
					newColor.a = 0.666f;
					newTransparentMats[0].color = newColor;
				}
				if (t.useColorOnSecondary) {
					Color newColor = ArenaCreatorGlobal.arenaCreatorManager.tileColors[(int)ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.color];
					newColor.a = 0.666f;
					newTransparentMats[1].color = newColor;
				}
				GetComponent<Renderer>().materials = newTransparentMats;
			}
		} else {
			// Only the renderer is hidden. The mesh and materials keep their last values until the
			// brush state returns.
			GetComponent<Renderer>().enabled = false;
		}
	}
}
