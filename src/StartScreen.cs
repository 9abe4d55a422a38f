/*
 * Runs the title flow. On the first visit, the start menu and background are already in view and
 * the support text fades after three seconds. A confirm press then opens the language list or
 * skips straight to the menus. Later visits go directly to the main menu. Three panels slide
 * between x -17 and 0 as their timers move toward 1 or 0, following the viewing flags. Each step
 * hands MenuNavigator its menu, element and hold state.
 */
using UnityEngine;
using System.Collections;

public class StartScreen : MonoBehaviour
{
	/// <summary>
	/// This is static, so only the first load of this scene plays the title sequence.
	/// </summary>
	public static bool firstTime = true;
	public static bool pressable = true;

	public GameObject startMenu;
	public GameObject localizationMenu;
	public GameObject englishButton;
	public GameObject playerSupportText;
	public GameObject uiGraphics;
	public GameObject title;
	public GameObject mainMenu;
	public GameObject playMatchButton;
	public GameObject spindicator;
	public GameObject loadingDataScreen;

	public MenuNavigator navigator;
	public UserProfileDisplay userDisplay;

	public AnimationCurve fadeCurve;
	private float fadeTimer;

	public float lerpSpeed = 5;
	
	float localizationSlideTimer;
	float startMenuSlideTimer;
	float viewingBackgroundSlideTimer;

	[HideInInspector]
	public bool viewingLocalization = false;
	[HideInInspector]
	public bool viewingStartMenu = true;
	[HideInInspector]
	public bool viewingBackground = true;

	[HideInInspector]
	public bool viewingStartButton = false;
	[HideInInspector]
	public bool loadSuccess = false;

	private MenuList lastMenu = null;
	private ListElement lastElement;

	public GameObject controls;
	
	void Start()
	{
		if (firstTime)
		{
			// Starting at 1 puts the start menu and background fully in view, with no slide.
			startMenuSlideTimer = 1;
			viewingBackgroundSlideTimer = 1;
			// Player support text
			Invoke("FadeOutPlayerSupport", 3);

			firstTime = false;
			pressable = true;
			controls.SetActive(true);
		}
		else
		{
			ProfileManager.Instance.loadingFader.FadeOut();

			lerpSpeed = 50;

			// On return visits the main menu opens with the play match button selected.
			navigator.selectedMenu = mainMenu.GetComponent<MenuList>();
			navigator.selectedElement = playMatchButton.GetComponent<ListElement>();
			navigator.navigationActive = true;

			SlideOutStart();
			
		} // Not first time at menu
	}

	void Update()
	{
		// Localization
		localizationMenu.transform.localPosition = Vector3.Lerp(new Vector3(-17, 0, 0), Vector3.zero, fadeCurve.Evaluate(localizationSlideTimer));
		// Each timer moves at 1 per second, so a full slide takes one second, shaped by fadeCurve.
		if (viewingLocalization)
			localizationSlideTimer = Mathf.MoveTowards(localizationSlideTimer, 1, Time.deltaTime);
		else
			localizationSlideTimer = Mathf.MoveTowards(localizationSlideTimer, 0, Time.deltaTime);

		// Start menu
		startMenu.transform.localPosition = Vector3.Lerp(new Vector3(-17, 0, 0), Vector3.zero, fadeCurve.Evaluate(startMenuSlideTimer));
		if (viewingStartMenu)
			startMenuSlideTimer = Mathf.MoveTowards(startMenuSlideTimer, 1, Time.deltaTime);
		else
			startMenuSlideTimer = Mathf.MoveTowards(startMenuSlideTimer, 0, Time.deltaTime);

		// Background (title, gamer pic, & version number)
		uiGraphics.transform.localPosition = Vector3.Lerp(new Vector3(-17, 0, 0), Vector3.zero, fadeCurve.Evaluate(viewingBackgroundSlideTimer));
		if (viewingBackground)
			viewingBackgroundSlideTimer = Mathf.MoveTowards(viewingBackgroundSlideTimer, 1, Time.deltaTime);
		else
			viewingBackgroundSlideTimer = Mathf.MoveTowards(viewingBackgroundSlideTimer, 0, Time.deltaTime);

		// Fade out Player Support Text
		if (viewingStartButton)
		{
			// This is read before this frame's write, so the checks below see last frame's alpha.
			// Alpha under 0.09 counts as faded.
			Color playerSupportColor = playerSupportText.GetComponent<TextMesh>().color;
			
			Color startColor = new Color(1, 1, 1, 1);
			Color endColor = new Color(1, 1, 1, 0);
			// At twice deltaTime, the fade completes in half a second.
			fadeTimer = Mathf.MoveTowards(fadeTimer, 1, Time.deltaTime * 2);
			playerSupportText.GetComponent<TextMesh>().color = Color.Lerp(startColor, endColor, fadeCurve.Evaluate(fadeTimer));
			
			for (int i = 0; i < playerSupportText.transform.childCount; i++)
			{
				Color childColor = playerSupportText.transform.GetChild(i).GetComponent<MeshRenderer>().material.color;
				childColor.a = Mathf.Lerp(1, 0, fadeCurve.Evaluate(fadeTimer));
				playerSupportText.transform.GetChild(i).GetComponent<MeshRenderer>().material.color = childColor;
			}
			
			if (playerSupportColor.a < 0.09f)
				playerSupportColor.a = 0;
			
			if (playerSupportColor.a == 0)
			{
				// The spinner is stopped only once it turns past near zero degrees, so it comes to
				// rest at zero rotation.
				if (spindicator.transform.rotation.eulerAngles.z < 5)
				{
					spindicator.GetComponent<spin>().globalSpeed = Vector3.zero;
					spindicator.transform.rotation = Quaternion.Euler(Vector3.zero);
				}

				// Start the process
				if (pressable && !MenuGlobals.menuManager.notSignedIn.gameObject.activeInHierarchy)
					for (int i = 1; i <= 8; ++i)
						if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.A) || Input.GetKeyDown(KeyCode.Space))
						{
							// Gamepad slots are checked from 0 to 7; the slot that pressed becomes
							// the associated pad.
							ProfileManager.Instance.associatedGamepadIDX = i - 1;

							// This blocks repeat presses until OpenLocalization or
							// SkipLocalization turns pressing back on 0.1 s later. Space is caught
							// in the i = 1 pass, so it associates pad 0.
							pressable = false;

							// A stored language of "0" means none has been chosen yet, so the
							// language list opens.
							if (DataManager.Instance.GetString("SelectedLanguage", "0") == "0")
								Invoke("OpenLocalization", 0.1f);
							else
								Invoke("SkipLocalization", 0.1f);

							break;
						}
			}
		} // Player support/title fade out
	}
	
	// Move down to the next menu
	public void SlideOutStart()
	{
		// A saved lastMenu means the user backed out of the language list, so that earlier menu is
		// restored after 0.1 s.
		viewingLocalization = false;

		title.SetActive(false);
		viewingBackground = false;

		viewingStartButton = false;
		viewingStartMenu = false;
		
		// User went back, show old selected menu
		if (lastMenu != null)
		{
			Invoke("ResetNavigation", 0.1f);
		}
		// First time into the menu
		else
		{
			navigator.heldUntilStart = false;
		}
	}

	public void SlideInLocalization()
	{
		viewingBackground = true;

		// Prevent nav
		navigator.heldUntilStart = true;
		navigator.selectedElement.Deselect();
		
		// Bring localization in
		viewingLocalization = true;
		// This requires the current menu to have a previousMenu. That parent and its marked entry
		// become the return point for ResetNavigation.
		navigator.selectedMenu.previousMenu.selectedElement.Deselect();
		navigator.selectedMenu.gameObject.SetActive(false);

		// Backup menu in case user goes back
		lastMenu = navigator.selectedMenu.previousMenu;
		lastElement = navigator.selectedMenu.previousMenu.selectedElement;
		
		// Setup localization
		navigator.selectedMenu = localizationMenu.GetComponent<MenuList>();
		navigator.selectedElement = englishButton.GetComponent<ListElement>();
		
		navigator.selectedMenu.selectedElement = null;
		navigator.selectedElement.Select();
	}

	void ResetNavigation()
	{
		// Restores the saved menu and element, and releases the hold set by SlideInLocalization.
		navigator.selectedElement.Deselect();
		
		navigator.selectedMenu = lastMenu;
		navigator.selectedMenu.selectedElement = null;
			
		navigator.selectedElement = lastElement;
		navigator.selectedElement.Select();

		navigator.heldUntilStart = false;
	}

	void FadeOutPlayerSupport()
	{
		// This starts the support-text fade in Update, which then allows the start press.
		viewingStartButton = true;
	}

	void OpenLocalization()
	{
		viewingStartButton = false;
		viewingStartMenu = false;
		
		viewingLocalization = true;
		
		navigator.navigationActive = true;

		StartScreen.pressable = true;
	}
	void SkipLocalization()
	{
		viewingStartButton = false;
		viewingStartMenu = false;
		
		viewingLocalization = false;
		viewingBackground = false;
		
		navigator.navigationActive = true;

		StartScreen.pressable = true;

		navigator.heldUntilStart = false;
		// NextMenu acts on the currently selected element, and then the main menu becomes the
		// selected menu whatever NextMenu chose.
		navigator.NextMenu();
		navigator.selectedMenu = mainMenu.GetComponent<MenuList>();
	}

	public IEnumerator LoadProfile()
	{
		ProfileManager.Instance.RequestSignIn();
		
		// Navigation stays off while ProfileManager reports processing; the loop checks once per
		// frame.
		navigator.navigationActive = false;

		// Load profile
		while (ProfileManager.Instance.processing)
			yield return null;

		// If the start button is still showing, the usual language-or-main-menu path follows;
		// otherwise only the profile display is refreshed.
		if (viewingStartButton)
		{
			// First time through in any language
			if (DataManager.Instance.GetString("SelectedLanguage", "0") == "0")
				Invoke("OpenLocalization", 0.1f);

			// Already viewed localization, on to main menu
			else
			{
				navigator.selectedMenu = mainMenu.GetComponent<MenuList>();
				navigator.selectedElement = playMatchButton.GetComponent<ListElement>();
				navigator.selectedElement.Select();
				navigator.navigationActive = true;

				controls.SetActive(true);
				SlideOutStart();
			}
		}
		else
		{
			navigator.navigationActive = true;
			userDisplay.Show();
		}
	}
}
