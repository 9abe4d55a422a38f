/*
 * Drives menu navigation from the keyboard and controllers. Update reads input and calls
 * MoveUpList, MoveDownList, NextMenu and PreviousMenu, which follow ListElement links between
 * MenuList objects and broadcast messages such as InitiliazeMenuList to the active menu's
 * children. Each menu has a default element that is selected on entry, and a selectedElement that
 * marks the entry used to go deeper. Scroll slot 0 is the keyboard, and controller slot i reads
 * input device i-1.
 */
using UnityEngine;

public class MenuNavigator : MonoBehaviour
{
	public MenuList					selectedMenu;
	public ListElement				selectedElement;
	public ListElement				previouslySelectedElement;
	
	public bool						navigationActive = false;
	public GameObject				selectionLine;
	public GameObject			   	GUISlider;

	public GameObject				bButtonGraphic;

	public AudioSource				nextMenuSound;
	public AudioSource				prevMenuSound;
	public AudioSource				scrollSound;
	public AudioSource				musicSoundTestSound;

	public bool						heldUntilStart = false;

	public MenuList					mainMenu;
	public MenuList					optionsMenu;
	public MenuList					profilesMenu;
	
	bool							axis1y_motion;
	float initialScrollDelay		= 0.5f;
	float scrollDelay				= 0.1f;
	/// <summary>
	/// Hold-to-repeat state for each input slot: the time held since the last repeat, and the wait
	/// before the next repeat.
	/// </summary>
	float[]							scrollTimers;
	float[]							scrollDelays;

	// Menu -> menu
	float							inputDelayTimer = 0.5f;

	/// <summary>
	/// Eases the selection line toward a point just below the selected element at 30 times
	/// deltaTime, using an offset that depends on the screen aspect ratio, then sets its width from
	/// its current height.
	/// </summary>
	void AlignSelectionLine()
	{
		// Perfect ratio
		float currentRatio = (float)Screen.width / (float)Screen.height;
		float ratioOffset = Map.map(currentRatio, 1.77777f, 1, 0f, 0.2f);

		selectionLine.transform.position = Vector3.Lerp(selectionLine.transform.position, selectedElement.transform.position + new Vector3(0, -0.777f + ratioOffset, 0), Time.deltaTime * 30);

		selectionLine.transform.localScale = new Vector3(Map.map(selectionLine.transform.position.y, -5, 5, 4, 6.5f), 1, 1);
	}
	void AlignSelectedMenu()
	{
		// Slides the container opposite to the selected menu's local x, so that menu ends up
		// centered.
		GUISlider.transform.localPosition = Vector3.Lerp(GUISlider.transform.localPosition, new Vector3(-selectedMenu.transform.localPosition.x, 0, 0), Time.deltaTime * 16);
	}

	public void NextMenu()
	{
		// Confirm and back are ignored for the first half second, while inputDelayTimer counts
		// down from 0.5.
		if (inputDelayTimer > 0)
			return;

		// An element with a connected menu opens that menu; any other element is a leaf choice.
		if (selectedElement.connectedMenu != null)
		{
			// Mark actual menu list
			selectedMenu.gameObject.BroadcastMessage("SelectMenuElement", SendMessageOptions.DontRequireReceiver);
			// This is recorded so that PreviousMenu can darken the entry when it returns here.
			selectedMenu.selectedElement = selectedElement;
			
			// Move to window behind the selected options
			selectedMenu = selectedElement.connectedMenu;
			selectedMenu.gameObject.SetActive(true);
			
			// Enable the b button graphic
			if (selectedElement.connectedMenu.previousMenu == mainMenu)
				bButtonGraphic.SetActive(true);
			
			selectedElement.Deselect();
			selectedElement = selectedMenu.defaultElement;
			selectedElement.Select();
			
			nextMenuSound.Play();
			
			// Inform whats happened
			selectedMenu.gameObject.BroadcastMessage("InitiliazeMenuList", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// Making the chosen leaf the default means it is selected again the next time this
			// menu opens.
			selectedMenu.defaultElement = selectedElement;
			
			// go back and show selected option
			selectedElement.gameObject.SendMessage("SelectMenuElement", SendMessageOptions.DontRequireReceiver);
			
			// Close the menu
			if (!selectedMenu.dontCloseOnA)
				PreviousMenu();
		}
	}
	
	public void PreviousMenu()
	{
		if (inputDelayTimer > 0)
			return;

		// The root menu has no previousMenu, so back does nothing there.
		if (selectedMenu.previousMenu != null)
		{
			// Save characters data & unlockables if leaving the menu
			if (selectedMenu == optionsMenu || selectedMenu == profilesMenu)
				DataManager.Instance.Save();

			// The parent receives DeinitializeMenuList before the element swap and
			// InitiliazeMenuList after it.
			selectedMenu.gameObject.SetActive(false);
			selectedMenu = selectedMenu.previousMenu;
			
			if (selectedMenu == mainMenu)
				bButtonGraphic.SetActive(false);
			
			// Clear for the next visit
			selectedMenu.gameObject.BroadcastMessage("DeinitializeMenuList", SendMessageOptions.DontRequireReceiver);
			
			selectedElement.Deselect();
			selectedElement = selectedMenu.defaultElement;
			selectedElement.Select();
			
			prevMenuSound.Play();
			
			selectedMenu.gameObject.BroadcastMessage("InitiliazeMenuList", SendMessageOptions.DontRequireReceiver);

			// Clearing the recorded entry stops MenuList.Update from painting it light grey. The
			// entry is made dark grey unless it is the default, which is selected again.
			if (selectedMenu.selectedElement)
			{
				if (selectedMenu.selectedElement != selectedMenu.defaultElement)
					selectedMenu.selectedElement.GetComponent<TextMesh>().color = MenuGlobals.menuManager.darkGreyColor;

				selectedMenu.selectedElement = null;
			}
		}
	}
	
	/// <summary>
	/// Whether the list wraps or stops at its ends depends only on the connectedUp and
	/// connectedDown links.
	/// </summary>
	public void MoveUpList()
	{
		selectedElement.Deselect();
		selectedElement = selectedElement.connectedUp;
		selectedElement.Select();
		
		scrollSound.Play();
		
		selectedMenu.gameObject.BroadcastMessage("MoveUpList", SendMessageOptions.DontRequireReceiver);
	}
	
	public void MoveDownList()
	{
		selectedElement.Deselect();
		selectedElement = selectedElement.connectedDown;
		selectedElement.Select();
			
		scrollSound.Play();
		
		selectedMenu.gameObject.BroadcastMessage("MoveDownList", SendMessageOptions.DontRequireReceiver);
	}

	void Start()
	{
		if (selectedMenu != null)
			if (selectedMenu.defaultElement != null)
			{
				selectedElement = selectedMenu.defaultElement;
				selectedElement.Select();
			}

		if (Application.loadedLevelName != "MainMenu")
			heldUntilStart = false;

		scrollTimers = new float[MenuControllers.numControllers];

		scrollDelays = new float[MenuControllers.numControllers];
		// The first repeat waits 0.6 s. After a release, the first repeat waits initialScrollDelay
		// (0.5 s), and later repeats come every scrollDelay (0.1 s).
		for (int i = 0; i < scrollDelays.Length; i++)
		{
			scrollDelays[i] = 0.6f;
		}
	}

	void Update()
	{
		inputDelayTimer = Mathf.MoveTowards(inputDelayTimer, 0, Time.deltaTime);

		if (!navigationActive)
			return;

		if (selectedMenu != null && !heldUntilStart)
			AlignSelectedMenu();

		if (selectedElement != null)
		{
			AlignSelectionLine();

			if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
				MoveUpList();
			else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
				MoveDownList();
			
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
			{
				ArenaCreatorInputs.lastUsedKeyboard = true;
				ChallengeMenu_Manager.currentControllerNumber = 0;
				NextMenu();
			}
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.LeftArrow))
				PreviousMenu();
			
			// Holding up and down together stops repeating, because both directions share slot 0.
			// Example: holding Up moves once on key down, again once the timer passes 0.6 s, then
			// every 0.1 s.
			if (!((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))  && (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))))
			{
				if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
				{
					scrollTimers[0] += Time.deltaTime;
					
					if (scrollTimers[0] > scrollDelays[0])
					{
						scrollTimers[0] = 0;
						scrollDelays[0] = scrollDelay;
						MoveUpList();
					}
				}
				
				if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
				{
					scrollTimers[0] += Time.deltaTime;
					
					if (scrollTimers[0] > scrollDelays[0])
					{
						scrollTimers[0] = 0;
						scrollDelays[0] = scrollDelay;
						MoveDownList();
					}
				}
			}

			if (!Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.UpArrow))
			{
				scrollTimers[0] = 0;
				scrollDelays[0] = initialScrollDelay;
			}
			
			for (int i = 1; i < MenuControllers.numControllers; i++)
			{
				float leftVertical = InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftVertical);

				// Pushes past 0.6 act, and readings below 0.4 reset. Readings in between change
				// nothing. A negative value moves up.
				if (Mathf.Abs(leftVertical) > 0.6f)
				{
					if (!MenuControllers.axisMotions[i].yAxis)
					{
						MenuControllers.axisMotions[i].yAxis = true;
						
						if (leftVertical < 0.00f)
							MoveUpList();
						else if (leftVertical > 0.00f)
							MoveDownList();
					}
					
					// Once the delay passes, the motion flag is cleared, so the next frame with
					// the stick still pushed moves again.
					scrollTimers[i] += Time.deltaTime;
					
					if (scrollTimers[i] > scrollDelays[i])
					{
						scrollDelays[i] = scrollDelay;
						scrollTimers[i] = 0;
						MenuControllers.axisMotions[i].yAxis = false;
					}
				}
				else if (Mathf.Abs(leftVertical) < 0.4f)
				{
					MenuControllers.axisMotions[i].yAxis = false;
					
					scrollDelays[i] = initialScrollDelay;
					scrollTimers[i] = 0;
				}
				
				if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.A))
				{
					ArenaCreatorInputs.lastUsedKeyboard = false;
					// The slot of the confirming controller is stored; the keyboard path stores 0.
					ChallengeMenu_Manager.currentControllerNumber = i;
					NextMenu();
				}
				
				if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.B))
					PreviousMenu();
			}
		}	
	}
}
