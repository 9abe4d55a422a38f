/*
 * Runs the in-match pause screen. It stops game time, turns on the grayscale effect, and moves a
 * highlight through a graph of PauseMenuElement nodes that are linked above, below, left and
 * right. Update reads keys and each controller's Start button, A, B and left stick. It moves the
 * highlight, backs out of submenus, or sends "Activate" to the highlighted GameObject so that
 * element's own script acts. The element scripts set the viewingControls, viewingOptions and
 * viewingQuit flags, and Update clears some of them; AdjustBlade reads the flags to slide the
 * blade and panels into place.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public GrayscaleEffect grayscaleEffect;
	/// <summary>
	/// defaultElement is the first item highlighted. In arena-creator mode, Pause overwrites it
	/// with defaultElementArenaCreator, and that choice stays for every later pause.
	/// </summary>
	public PauseMenuElement selectedElement, defaultElement, defaultElementArenaCreator;
	public GameObject arenaCreatorElements, matchElements, underline;
	/// <summary>
	/// paused gates keyboard and stick navigation. When more than one viewing flag is set,
	/// AdjustBlade gives quit priority, then options, then controls.
	/// </summary>
	public bool paused, viewingControls, viewingOptions, viewingQuit;
    public GameObject bladeObject, controlsMenu, optionsMenu, quitMenu;
    public AudioSource nextMenuSound, prevMenuSound, scrollSound;
    /// <summary>
    /// Taken from nextMenuSound in Start and used as the full-volume base for all three menu
    /// sounds.
    /// </summary>
    private float originalVolume;
    /// <summary>
    /// savedTimeScale is restored by UnPause. savedDeltaTime is the frame time that drives the
    /// animations, because time is stopped while paused.
    /// </summary>
    public float savedTimeScale, savedDeltaTime;
    public GameObject pauseControls;
    /// <summary>
    /// When false, Update still animates and applies volume, but it ignores all input and stops
    /// forcing timeScale back to 1.
    /// </summary>
    public bool controlEnabled = true;

	/// <summary>
	/// Pause does nothing during a replay or while the challenge-over overlay is open. Otherwise it
	/// turns the children back on, shows either the match items or the arena-creator items, saves
	/// timeScale and sets it to zero, then highlights the default item. The default's two
	/// neighbours are deselected so no second highlight is left next to it.
	/// </summary>
	public void Pause()
	{
        if (Globals.gameManager.replayManager.replaying)
        {
            return;
        }
        if (Globals.gameManager.challengeOverInfo.overlayOpen)
        {
            return;
        }
        AirConsoleControllerSwitcher.instance.SwitchScreen(0);
        ToggleChildren(true);
		if (Globals.gameManager.arenaCreator)
		{
			defaultElement = defaultElementArenaCreator;
		}
		matchElements.SetActive(!Globals.gameManager.arenaCreator);
		arenaCreatorElements.SetActive(Globals.gameManager.arenaCreator);
        savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		paused = true;
        controlEnabled = true;
		grayscaleEffect.enabled = true;

		defaultElement.Select();
		defaultElement.connectedAbove.Deselect();
		defaultElement.connectedBelow.Deselect();
		selectedElement = defaultElement;
	}

	/// <summary>
	/// Restores the saved time scale and clears highlights. The children stay active until
	/// AdjustBlade has slid the menu off-screen, and the viewing flags are not reset here.
	/// </summary>
	public void UnPause()
	{
        AirConsoleControllerSwitcher.instance.SwitchScreen(1);
        Time.timeScale = savedTimeScale;
		paused = false;
		grayscaleEffect.enabled = false;

		selectedElement.Deselect();
		defaultElement.connectedAbove.Deselect();
		defaultElement.connectedBelow.Deselect();
	}

	/// <summary>
	/// Eases the underline toward a point 0.8 below and 0.2 in front of the selection. With
	/// savedDeltaTime 0.016 the factor is 0.32, so the underline covers about a third of the
	/// remaining gap each frame.
	/// </summary>
	public void AdjustUnderline()
	{
		underline.transform.position = Vector3.Lerp(underline.transform.position, selectedElement.gameObject.transform.position +
			new Vector3(0f, -0.8f, -0.2f), 20 * savedDeltaTime);
	}
	/// <summary>
	/// Each call moves every object a fraction speed * savedDeltaTime of its remaining distance.
	/// For example, 10 * 0.02 = 0.2, so one fifth of the gap closes per frame. The whole menu heads
	/// to the origin while paused and to x = -9 otherwise.
	/// </summary>
	public void AdjustBlade()
	{
		float speed = 10f;
		if (paused)
		{
			transform.position = Vector3.Lerp(transform.position, Vector3.zero, speed * savedDeltaTime);
			pauseControls.transform.position = Vector3.Lerp(pauseControls.transform.position, new Vector3(0, -10, 0), speed * savedDeltaTime);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(-9f, 0, 0), speed * savedDeltaTime);
			pauseControls.transform.position = Vector3.Lerp(pauseControls.transform.position, new Vector3(0, -12, 0), speed * savedDeltaTime);

			// Once the menu is within 0.05 of its hidden spot, the children are deactivated; Pause
			// reactivates them.
			if (Vector3.Distance(transform.position, new Vector3(-9f, 0, 0)) < 0.05f)
			{
				ToggleChildren(false);
			}
		}

		// The active submenu's panel comes to local zero and the others park at -19, -17 and -15.
		// The blade goes to -8.5 for quit, -5 for options, and -13.25 for both controls and the
		// main list.
		if (viewingQuit)
		{
			bladeObject.transform.localPosition = Vector3.Lerp(bladeObject.transform.localPosition, new Vector3(-8.5f, 1.5f, 0f), speed * savedDeltaTime);
			quitMenu.transform.localPosition = Vector3.Lerp(quitMenu.transform.localPosition, Vector3.zero, speed * savedDeltaTime);
			optionsMenu.transform.localPosition = Vector3.Lerp(optionsMenu.transform.localPosition, new Vector3(-17f, 0f, 0f), speed * savedDeltaTime);
            controlsMenu.transform.localPosition = Vector3.Lerp(controlsMenu.transform.localPosition, new Vector3(-19f, 0f, 0f), speed * savedDeltaTime);
        }
		else if (viewingOptions)
		{
			bladeObject.transform.localPosition = Vector3.Lerp(bladeObject.transform.localPosition, new Vector3(-5f, 1.5f, 0f), speed * savedDeltaTime);
            controlsMenu.transform.localPosition = Vector3.Lerp(controlsMenu.transform.localPosition, new Vector3(-19f, 0f, 0f), speed * savedDeltaTime);
            optionsMenu.transform.localPosition = Vector3.Lerp(optionsMenu.transform.localPosition, Vector3.zero, speed * savedDeltaTime);
			quitMenu.transform.localPosition = Vector3.Lerp(quitMenu.transform.localPosition, new Vector3(-15f, 0f, 0f), speed * savedDeltaTime);
		}else if(viewingControls){
			bladeObject.transform.localPosition = Vector3.Lerp(bladeObject.transform.localPosition, new Vector3(-13.25f, 1.5f, 0f), speed * savedDeltaTime);
            controlsMenu.transform.localPosition = Vector3.Lerp(controlsMenu.transform.localPosition, Vector3.zero, speed * savedDeltaTime);
            optionsMenu.transform.localPosition = Vector3.Lerp(optionsMenu.transform.localPosition, new Vector3(-17f, 0f, 0f), speed * savedDeltaTime);
            quitMenu.transform.localPosition = Vector3.Lerp(quitMenu.transform.localPosition, new Vector3(-15f, 0f, 0f), speed * savedDeltaTime);
        }
        else
		{
			bladeObject.transform.localPosition = Vector3.Lerp(bladeObject.transform.localPosition, new Vector3(-13.25f, 1.5f, 0f), speed * savedDeltaTime);
            controlsMenu.transform.localPosition = Vector3.Lerp(controlsMenu.transform.localPosition, new Vector3(-19f, 0f, 0f), speed * savedDeltaTime);
            optionsMenu.transform.localPosition = Vector3.Lerp(optionsMenu.transform.localPosition, new Vector3(-17f, 0f, 0f), speed * savedDeltaTime);
			quitMenu.transform.localPosition = Vector3.Lerp(quitMenu.transform.localPosition, new Vector3(-15f, 0f, 0f), speed * savedDeltaTime);
		}
    }
    /// <summary>
    /// Sets only the flag; unlike PauseMenuControls.Activate, it does not move the highlight.
    /// </summary>
    public void ViewControls() {
        viewingControls = true;
    }

    /// <summary>
    /// For example, a base of 0.8 with effects volume 0.5 gives 0.4. It runs every frame and is
    /// also called by PauseMenuVolume.
    /// </summary>
    public void UpdateEffectsVolume()
    {
        nextMenuSound.volume = originalVolume * VolumeManager.effectsVolume;
        prevMenuSound.volume = originalVolume * VolumeManager.effectsVolume;
        scrollSound.volume = originalVolume * VolumeManager.effectsVolume;
    }

    /// <summary>
    /// Builds the shared per-controller axis state if it does not exist yet, because Update indexes
    /// into it.
    /// </summary>
    private void Start()
    {
		selectedElement = defaultElement;
		selectedElement.Select();
        originalVolume = nextMenuSound.volume;
        if (MenuControllers.axisMotions == null)
        {
            MenuControllers.CreateAxes();
        }
    }
	private void Update()
	{
		AdjustUnderline();
		AdjustBlade();
        UpdateEffectsVolume();

        if (!controlEnabled)
        {
            return;
        }

        // Outside pause, replay and the overlay, timeScale is forced back to 1 every frame.
        if (!paused && !Globals.gameManager.replayManager.replaying && !Globals.gameManager.challengeOverInfo.overlayOpen)
        {
            Time.timeScale = 1f;
        }
        // The same Escape press then reaches the back-out check below in this frame. That check
        // acts only if a viewing flag is still set.
        if (Input.GetKeyDown(KeyCode.Escape) && !paused)
		{
			Pause();
		}

		// DontRequireReceiver lets an element with no Activate method be confirmed without an
		// error.
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			if (paused)
			{
                ArenaCreatorInputs.lastUsedKeyboard = true;
                selectedElement.gameObject.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
                nextMenuSound.Play();
			}
		}

		// In the controls view, Back activates the selected element. In options or quit, the
		// highlight moves to the left link and the flag is cleared. This block does not check
		// paused.
		if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
		{
			if (viewingControls)
			{
				selectedElement.gameObject.SendMessage("Activate");
                nextMenuSound.Play();
			}
			else if (viewingOptions)
			{
				PauseMenuElement temp = selectedElement;
				selectedElement.Deselect();
				selectedElement = temp.connectedLeft;
				selectedElement.Select();
				viewingOptions = false;
			}
			else if (viewingQuit)
			{
				PauseMenuElement temp = selectedElement;
				selectedElement.Deselect();
				selectedElement = temp.connectedLeft;
				selectedElement.Select();
				viewingQuit = false;
			}
		}

		// Up and down follow the element links, so every element reachable this way needs both
		// links assigned.
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			if (paused)
			{
                selectedElement.Deselect();
				selectedElement = selectedElement.connectedAbove;
				selectedElement.Select();
                scrollSound.Play();
			}
		}
		
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			if (paused)
			{
                selectedElement.Deselect();
				selectedElement = selectedElement.connectedBelow;
				selectedElement.Select();
                scrollSound.Play();
            }
		}

		// Frame time is captured only while running, so paused frames reuse the last value and the
		// animations keep moving.
		if (!paused)
		{
			savedDeltaTime = Time.smoothDeltaTime;
		}
        // axisMotions uses indices 1 to 8, while InputSurrogate numbers controllers from 0, hence
        // i-1.
        for (int i = 1; i <= 8; i++)
        {
            // Start pauses only when not already paused, so once one controller pauses, later
            // controllers in the same loop do not pause again.
            if (InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.Start) && !paused)
            {
                Pause();
            }
            if (paused)
            {
                if (MenuControllers.axisMotions[i].controlEnabled)
                {
                    float ySum = InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftVertical);
                    // A push past 0.6 moves the highlight once and latches yAxis. The stick must
                    // fall below 0.4 to re-arm, and between the two nothing changes. Positive
                    // values move down, negative values move up.
                    if (Mathf.Abs(ySum) > 0.6f)
                    {
                        if (!MenuControllers.axisMotions[i].yAxis)
                        {
                            MenuControllers.axisMotions[i].yAxis = true;
                            if (ySum > 0)
                            {
                                selectedElement.Deselect();
                                selectedElement = selectedElement.connectedBelow;
                                selectedElement.Select();
                                scrollSound.Play();
                            }
                            else if (ySum < 0)
                            {
                                selectedElement.Deselect();
                                selectedElement = selectedElement.connectedAbove;
                                selectedElement.Select();
                                scrollSound.Play();
                            }

                        }
                    }
                    else if (Mathf.Abs(ySum) < 0.4f)
                    {
                        MenuControllers.axisMotions[i].yAxis = false;
                    }

                }
                if (InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.A))
                {
                    ArenaCreatorInputs.lastUsedKeyboard = false;
                    selectedElement.gameObject.SendMessage("Activate");
                    nextMenuSound.Play();
                }

                // B mirrors the keyboard Back handling for this controller.
                if (InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.B))
                {
                    if (viewingControls)
                    {
                        selectedElement.gameObject.SendMessage("Activate");
                        nextMenuSound.Play();
                    }
                    else if (viewingOptions)
                    {
                        PauseMenuElement temp = selectedElement;
                        selectedElement.Deselect();
                        selectedElement = temp.connectedLeft;
                        selectedElement.Select();
                        viewingOptions = false;
                    }
                    else if (viewingQuit)
                    {
                        PauseMenuElement temp = selectedElement;
                        selectedElement.Deselect();
                        selectedElement = temp.connectedLeft;
                        selectedElement.Select();
                        viewingQuit = false;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Only direct children are switched; their own descendants follow through the active
    /// hierarchy.
    /// </summary>
    private void ToggleChildren(bool visible)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(visible);
        }
    }
}
