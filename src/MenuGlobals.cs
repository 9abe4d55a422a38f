/*
 * Exposes the scene's MenuManager through a static field set during Awake.
 */
using UnityEngine;

public class MenuGlobals : MonoBehaviour {

	public static MenuManager menuManager;
	
	public MenuManager menuManagerAssigner;
	
	// Use this for initialization
	void Awake () {
		menuManager = menuManagerAssigner;
	}
}
