/*
 * Publishes the inspector-assigned manager through the static field in Awake, so code reading it
 * must run after this Awake.
 */
using UnityEngine;

public class ArenaCreatorGlobal : MonoBehaviour {
	public static ArenaCreatorManager arenaCreatorManager;
	public ArenaCreatorManager arenaCreatorManagerAssigner;

	void Awake() {
		arenaCreatorManager = arenaCreatorManagerAssigner;
	}
}
