/*
 * Toggles the sandbox menu on the back button and passes input focus between the carousels and the
 * object manipulator, which get it when the menu is shown and hidden respectively.
 */
using UnityEngine;

public class SandboxMenuManager : MonoBehaviour {
	
	public SandboxMenu currentMenu; // initialized in inspector
	public CarouselManager carouselManager; // initialized in inspector
	public ObjectManipulator objManip; // initialized in inspector
	
	private bool hidden = false;
	
	private void Update() {
		if (Input.GetButtonDown("Back_ALL")) {
			if (hidden) {
				Show();
			} else {
				Hide();
			}
		}
	}
	
	public void Show() {
		currentMenu.Load();
		hidden = false;
		objManip.LoseFocus();
		carouselManager.SetMenuFocus(true);
	}
	
	public void Hide() {
		currentMenu.Unload();
		hidden = true;
		// GainFocus turns off UI navigation events and switches manipulator input on only after a
		// 0.5 s Invoke delay.
		objManip.GainFocus();
		carouselManager.SetMenuFocus(false);
	}
	
		public void SwitchMenu(GameObject nextMenu) {
			currentMenu.Unload();
			nextMenu.GetComponent<SandboxMenu>().Load();
			currentMenu = nextMenu.GetComponent<SandboxMenu>();
		}
	
		public void Exit() {
			// Loads the scene by name, so a scene with that name must be in the build settings.
			Application.LoadLevel("MainMenu");
		}
	
}
