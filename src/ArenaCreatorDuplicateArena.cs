/*
 * When selected, loads the highlighted arena and creates a new one sized from the first dimension
 * of its tile array. It copies the settings across, with " copy" added to the name, and saves the
 * new arena.
 */
using UnityEngine;

public class ArenaCreatorDuplicateArena : MonoBehaviour {
	public void SelectElement() {
		CustomArena originalArena = ArenaCreatorGlobal.arenaCreatorManager.saveLoad.LoadArena(ArenaCreatorGlobal.arenaCreatorManager.arenaList.currentElement.arenaIndex);
		CustomArena newArena = ArenaCreatorGlobal.arenaCreatorManager.saveLoad.CreateNewArena(originalArena.tileArray.GetLength(0));
		// Arrays are reference types, so this makes both arenas share one tile array, and the
		// array CreateNewArena built is dropped.
		newArena.tileArray = originalArena.tileArray;
		newArena.minPlayers = originalArena.minPlayers;
		newArena.maxPlayers = originalArena.maxPlayers;
		newArena.gradient = originalArena.gradient;
		// For example, "Cave" becomes "Cave copy", and duplicating that again gives "Cave copy
		// copy".
		newArena.arenaName = originalArena.arenaName + " copy";
		newArena.arenaTagline = originalArena.arenaTagline;
		newArena.difficulty = originalArena.difficulty;
		ArenaCreatorGlobal.arenaCreatorManager.saveLoad.SaveArena(newArena);
	}
}
