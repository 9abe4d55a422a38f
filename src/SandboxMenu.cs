/*
 * Shows or hides a menu through animator flags, and on showing selects its first element so
 * controller navigation starts there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SandboxMenu : MonoBehaviour {
	
	public GameObject firstSelected; // first selected child of this menu
	
	public void Load() {
		GetComponent<Animator>().SetBool("isHidden", false);
		GetComponent<Animator>().SetBool("initialized", true);
		EventSystem.current.SetSelectedGameObject(firstSelected);
	}
	
	public void Unload() {
		GetComponent<Animator>().SetBool("isHidden", true);
		GetComponent<Animator>().SetBool("initialized", true);
	}
	
}
