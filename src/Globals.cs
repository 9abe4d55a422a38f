/*
 * Publishes the scene's GameManager as a static field and starts a new game in Awake.
 */
using UnityEngine;

public class Globals : MonoBehaviour {

	public static bool inGame;
	public static bool inArenaCreator;
	
	public static GameManager gameManager;
	
	public GameManager gameManagerAssigner;
	
	// Use this for initialization
	void Awake () {
		gameManager = gameManagerAssigner;
		
		gameManager.NewGame();
	}
}
