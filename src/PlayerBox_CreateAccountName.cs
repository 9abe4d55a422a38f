/*
 * Runs a scrolling letter wheel that a player uses to type a new account name, then hands the name
 * to the owning PlayerBox_V2. Initialize must be called first, because Update does nothing until
 * it sets the initialized flag. Each frame, Update reads horizontal and button input from the
 * keyboard, a gamepad or a smartphone, depending on controllerNumber. It steps the selection on a
 * repeat timer, retargets every PlayerBox_Letter tween, and then applies the A, B, Start or Escape
 * action to the name. ConfirmName checks the name against saved accounts and other boxes' pending
 * accounts, and moves the box to PICKSYMBOL or NAMEERROR.
 */
using UnityEngine;
using System;

public class PlayerBox_CreateAccountName : MonoBehaviour
{

	public PlayerBox_V2 playerBox;

	private bool initialized;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public AnimationCurve movementCurve;
	/// <summary>
	/// Set to 1 on each step and drained back to 0; while it is above 0 no further step is taken,
	/// and it is also the input to movementCurve for the scroll offset.
	/// </summary>
	private float movementTimer;
	/// <summary>
	/// Sign of the last step, -1 for left and 1 for right; it multiplies the scroll offset.
	/// </summary>
	private int movementDirection;

	private float fadeInTimer;
	public AnimationCurve fadeInCurve;
	public GameObject fadeInElements;
	public TextMesh enterNameTitleText;

	/// <summary>
	/// Five slots addressed directly as 0..4, with slot 2 the centre slot showing the selected
	/// letter; each needs a PlayerBox_Letter and a Renderer.
	/// </summary>
	public GameObject[] letterObjects;
	public GameObject scrollObject;

	/// <summary>
	/// The underline write in Update indexes this array at currentName.Length while that is below
	/// 10, so it needs at least 10 entries.
	/// </summary>
	public TextMesh[] currentNameDisplays;
	public string currentName;

	public GameObject currentLetterUnderline;

	/// <summary>
	/// Horizontal input must pass ±0.666 to count as a step.
	/// </summary>
	private float deadzone = 0.666f;
	private float movementOffset = 0.75f;
	/// <summary>
	/// Repeat rate in steps per second: it starts at 6, rises by 8 per second toward 14 while the
	/// stick is held, and drops back to 6 on release; at 6 the timer drains in about 1/6 s, at 14
	/// in about 1/14 s.
	/// </summary>
	private float movementSpeed = 6.0f;
	private float maxMovementSpeed = 14.0f;
	private float movementAcceleration = 8.0f;

	/// <summary>
	/// Parallel to letterTextures, since AssignLetterObject uses a letters index into
	/// letterTextures; the entries "DEL" and "END" act as commands instead of characters.
	/// </summary>
	public string[] letters;
	public Texture2D[] letterTextures;
	private int currentlySelectedLetter = 0;

	private float fadeInSpeed = 4.0f;

	public void Initialize(PlayerBox_V2 playerBox_)
	{
		playerBox = playerBox_;

		// The selection is reset before the textures are assigned, so the wheel centres the
		// letter that picking uses.
		currentlySelectedLetter = 0;

		for (int i = 0; i < letterObjects.Length; i++)
		{
			// Slot i shows letter currentlySelectedLetter + i - 2, so with selection 0 the slots
			// ask for -2, -1, 0, 1, 2, and the negatives wrap to the last two letters.
			AssignLetterObject(letterObjects[i], (currentlySelectedLetter + i - 2));
		}

		// Every slot starts fully transparent; the per-frame opacity targets in Update then fade
		// slots 1 to 3 in.
		letterObjects[0].GetComponent<PlayerBox_Letter>().SetVisibility(false);
		letterObjects[1].GetComponent<PlayerBox_Letter>().SetVisibility(false);
		letterObjects[2].GetComponent<PlayerBox_Letter>().SetVisibility(false);
		letterObjects[3].GetComponent<PlayerBox_Letter>().SetVisibility(false);
		letterObjects[4].GetComponent<PlayerBox_Letter>().SetVisibility(false);

		letterObjects[0].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;
		letterObjects[1].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;
		letterObjects[2].GetComponent<PlayerBox_Letter>().currentBrightness = 1.0f;
		letterObjects[3].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;
		letterObjects[4].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;

		letterObjects[0].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
		letterObjects[1].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
		letterObjects[2].GetComponent<PlayerBox_Letter>().targetBrightness = 1.0f;
		letterObjects[3].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
		letterObjects[4].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;

		letterObjects[0].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;
		letterObjects[1].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;
		letterObjects[2].GetComponent<PlayerBox_Letter>().targetSize = 1.333f;
		letterObjects[3].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;
		letterObjects[4].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;

		// Clearing the name and the fade timer makes each Initialize start a fresh entry with the
		// title invisible.
		currentName = string.Empty;

		fadeInTimer = 0.0f;
		enterNameTitleText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		initialized = true;

	}

	void Update ()
	{

		if (!initialized)
		{
			return;
		}

		// Play fade-in animation
		fadeInTimer = Mathf.MoveTowards(fadeInTimer, 1.0f, Time.deltaTime * fadeInSpeed);
		enterNameTitleText.color = new Color(1.0f, 1.0f, 1.0f, fadeInTimer);
		// fadeInTimer reaches 1 in 0.25 s at speed 4; the curve value is remapped from 0..1 onto a
		// vertical offset of -0.5..0, so the elements rise into place.
		fadeInElements.transform.localPosition = new Vector3(0.0f, (Map.map(fadeInCurve.Evaluate(fadeInTimer), 0.0f, 1.0f, -0.5f, 0.0f)), 0.0f);

		// Reset the scroll's position every frame, since we always need to have it centered in the box
		scrollObject.transform.localPosition = Vector3.zero;

		float movementAxis = 0.0f;
		// Player 1 can use the keyboard to interact with the player box
		if (playerBox.controllerNumber == 0)
		{
			movementAxis = Input.GetAxisRaw("HorizontalKeyboard");
		}
		// Gamepad players use their controller, everyone else uses their smartphone
		else if (playerBox.controllerNumber <= 8)
		{
			// Gamepads are addressed zero-based, so controllerNumber 1 reads pad 0 and 8 reads pad
			// 7.
			movementAxis = InputSurrogate.Instance.GetAxis(playerBox.controllerNumber - 1, ControlAxes.LeftHorizontal);
		}
		else
		{
			movementAxis = SmartphoneManager.GetControllerByID(playerBox.controllerId).movementAxis.x;
		}

		bool keyA = false;
		if (playerBox.controllerNumber == 0)
		{
			keyA = Input.GetKeyDown(KeyCode.Space);
		}
		else if (playerBox.controllerNumber <= 8)
		{
			keyA = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.A);
		}
		else
		{
			keyA = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonA;
		}

		bool keyB = false;
		if (playerBox.controllerNumber == 0)
		{
			keyB = Input.GetKeyDown(KeyCode.Backspace);
		}
		else if (playerBox.controllerNumber <= 8)
		{
			keyB = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.B);
		}
		else
		{
			keyB = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonB;
		}

		bool keyStart = false;
		// The keyboard has no Start input here; it gets Escape instead, which is read only for
		// controllerNumber 0.
		if (playerBox.controllerNumber >= 1 && playerBox.controllerNumber <= 8)
		{
			keyStart = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.Start);
		}
		else if (playerBox.controllerNumber > 8)
		{
			keyStart = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonStart;
		}

		bool keyEscape = false;
		if (playerBox.controllerNumber == 0)
		{
			keyEscape = Input.GetKeyDown(KeyCode.Escape);
		}

		// In the profile menu, every gamepad can control the box
		if (playerBox.profileMenuMode)
		{

			for (int i = 1; i <= 8; i++)
			{
				// Pad axes are added on top of the box's own axis, so two inputs pushed the same
				// way can pass the deadzone together, and a button on any pad counts.
				movementAxis += InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal);

				if(InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.A))
				{
					keyA = true;
				}
				if(InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.B))
				{
					keyB = true;
				}
				if(InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.Start))
				{
					keyStart = true;
				}
			}
		}

		// Move selection
		if (movementTimer > 0.0f)
		{
			// While a step is still animating, only the timer drains, and speed keeps climbing, so
			// holding the stick repeats faster and faster.
			movementTimer = Mathf.MoveTowards(movementTimer, 0.0f, Time.deltaTime * movementSpeed);
			movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);
		}
		else
		{
			if (movementAxis < -deadzone)
			{
				currentlySelectedLetter--;
				// Wraps around: stepping left from index 0 selects letters.Length - 1, and
				// stepping right past the end returns to 0.
				if (currentlySelectedLetter < 0)
					currentlySelectedLetter = (letters.Length - 1);

				movementDirection = -1;

				movementTimer = 1.0f;

				movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);

				leftArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0.25f;
				// Opacity snaps before the textures shift: slots 0–1 go transparent and 2–4
				// opaque, and the targets below then fade slot 1 back in; a right step mirrors
				// this with slot 3.
				letterObjects[0].GetComponent<PlayerBox_Letter>().SetVisibility(false);
				letterObjects[1].GetComponent<PlayerBox_Letter>().SetVisibility(false);
				letterObjects[2].GetComponent<PlayerBox_Letter>().SetVisibility(true);
				letterObjects[3].GetComponent<PlayerBox_Letter>().SetVisibility(true);
				letterObjects[4].GetComponent<PlayerBox_Letter>().SetVisibility(true);

				for (int i = 0; i < letterObjects.Length; i++)
				{
					AssignLetterObject(letterObjects[i], (currentlySelectedLetter + i - 2));
				}
			}
			else if (movementAxis > deadzone)
			{

				currentlySelectedLetter++;
				if (currentlySelectedLetter > letters.Length - 1)
					currentlySelectedLetter = 0;

				movementDirection = 1;

				movementTimer = 1.0f;

				movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);

				rightArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0.25f;
				letterObjects[0].GetComponent<PlayerBox_Letter>().SetVisibility(true);
				letterObjects[1].GetComponent<PlayerBox_Letter>().SetVisibility(true);
				letterObjects[2].GetComponent<PlayerBox_Letter>().SetVisibility(true);
				letterObjects[3].GetComponent<PlayerBox_Letter>().SetVisibility(false);
				letterObjects[4].GetComponent<PlayerBox_Letter>().SetVisibility(false);

				for (int i = 0; i < letterObjects.Length; i++)
				{
					AssignLetterObject(letterObjects[i], (currentlySelectedLetter + i - 2));
				}
			}

		}

		// Releasing the stick restores the slow repeat rate, so the next press starts at 6 steps
		// per second.
		if (Mathf.Abs(movementAxis) <= deadzone)
		{
			movementSpeed = 6.0f;
		}

		// Always do our opacity and size checks, so that the tweening still happens even when not controlling the scroll wheel
		letterObjects[0].GetComponent<PlayerBox_Letter>().targetOpacity = 0.0f;
		letterObjects[1].GetComponent<PlayerBox_Letter>().targetOpacity = 1.0f;
		letterObjects[2].GetComponent<PlayerBox_Letter>().targetOpacity = 1.0f;
		letterObjects[3].GetComponent<PlayerBox_Letter>().targetOpacity = 1.0f;
		letterObjects[4].GetComponent<PlayerBox_Letter>().targetOpacity = 0.0f;

		letterObjects[0].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
		letterObjects[1].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
		letterObjects[2].GetComponent<PlayerBox_Letter>().targetBrightness = 1.0f;
		letterObjects[3].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
		letterObjects[4].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;

		letterObjects[0].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;
		letterObjects[1].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;
		letterObjects[2].GetComponent<PlayerBox_Letter>().targetSize = 1.333f;
		letterObjects[3].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;
		letterObjects[4].GetComponent<PlayerBox_Letter>().targetSize = 1.0f;

		for(int i = 0; i < letterObjects.Length; i++)
		{
			// Letter tweens run at the current scroll speed, so fades keep pace with fast repeats.
			letterObjects[i].GetComponent<PlayerBox_Letter>().fadeSpeed = movementSpeed;
		}

		// x = curve(timer) × 0.75 × direction; for example, a curve value of 0.5 after a right
		// step gives 0.375.
		scrollObject.transform.localPosition = new Vector3((movementCurve.Evaluate(movementTimer) * movementOffset * movementDirection), 0.0f, 0.0f);

		// At most one action runs per frame, in priority order A, B, Start, Escape.
		if (keyA)
		{
			string currentLetter = letters[currentlySelectedLetter];
			// Selecting "DEL" or "END" runs a command; any other letter is appended only while the
			// name has fewer than 10 characters, so an 11th press does nothing.
			if (currentLetter == "DEL")
			{
				DeleteLetter();
			}
			else if (currentLetter == "END")
			{
				ConfirmName();
			}
			else if ((currentName.Length) < 10)
			{
				currentName = (currentName + letters[currentlySelectedLetter]);
			}
		}
		else if (keyB)
		{
			// B on an empty name leaves this screen, either closing the box and restoring menu
			// navigation in profile menu mode or returning to CHOOSEACCOUNT; otherwise it removes
			// one character.
			if (currentName.Length == 0)
			{
				if (playerBox.profileMenuMode)
				{
					// Jump back to the main menu and close our box
					MenuGlobals.menuManager.menuNavigator.navigationActive = true;
					MenuGlobals.menuManager.menuNavigator.PreviousMenu();

					playerBox.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.CHOOSEACCOUNT);
				}
			}
			else
			{
				DeleteLetter();
			}
		}
		else if (keyStart)
		{
			ConfirmName();
		}
		else if (keyEscape)
		{
			// Escape clears the name before it either closes the box or signs the player out.
			currentName = string.Empty;
			if (playerBox.profileMenuMode)
			{
				// Jump back to the main menu and close our box
				MenuGlobals.menuManager.menuNavigator.navigationActive = true;
				MenuGlobals.menuManager.menuNavigator.PreviousMenu();

				playerBox.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				playerBox.SignOut();
			}
		}

		// Now check and display their current name
		for (int i = 0; i < currentNameDisplays.Length; i++)
		{
			// If we don't actually have a character here yet, clear this display
			if (!(i < currentName.Length))
			{
				currentNameDisplays[i].text = string.Empty;
			}
			else
			{
				currentNameDisplays[i].text = (currentName.Substring(i, 1));
				if (currentName[i] == "W"[0])
				{
					// A 'W' is drawn at two thirds of the normal horizontal scale, 0.0666 against
					// 0.1.
					currentNameDisplays[i].transform.localScale = new Vector3(0.0666f, 0.1f, 0.1f);
				}
				else
				{
					currentNameDisplays[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				}
			}
		}

		// Position the underline below the next character
		if (currentName.Length < 10)
		{
			 // Once the name is full at 10 characters, no underline is drawn.
			 currentNameDisplays[(currentName.Length)].text = "_";
		}

	}

	/// <summary>
	/// Brings an out-of-range index back into letters by adding or subtracting letters.Length once,
	/// so with 30 letters -1 becomes 29 and 31 becomes 1; wheel offsets are at most ±2, which one
	/// correction covers when there are at least 2 letters.
	/// </summary>
	public void AssignLetterObject(GameObject letterObject, int letterIndex)
	{
		int index;
		if (letterIndex < 0)
		{
			index = (letters.Length + letterIndex);
		}
		else if (letterIndex >= letters.Length)
		{
			index = (letterIndex - letters.Length);
		}
		else
		{
			index = (letterIndex);
		}
		letterObject.GetComponent<Renderer>().material.mainTexture = letterTextures[index];
	}

	public void DeleteLetter()
	{
		// An empty name is left unchanged.
		if (currentName.Length > 0)
		{
			currentName = currentName.Substring(0, (currentName.Length - 1));
		}
	}

	public void ConfirmName()
	{

		bool errored = false;
		string errorMessage = "That name\nis invalid!";

		// Make sure they actually typed something
		bool realChar = false;
		// The name counts only if it holds a character other than a space, so an empty or
		// all-space name gets menu_error1.
		for (int i = 0; i < currentName.Length; i++)
		{
			if (currentName[i] != ' ')
			{
				realChar = true;
			}
		}

		if (!realChar)
		{
			errored = true;
			// The localized text marks line breaks as "<br>", and these are turned into newlines
			// for the TextMesh.
			errorMessage = ((string)LocalizationManager.gameTextHashTable["menu_error1"]).Replace("<br>", "\n");
		}
		else
		{

			// Make sure that a name with that name doesn't already exist
			for (int i = 0; i < AccountManager.accounts.Count; i++)
			{
				// Exact, case-sensitive comparison with each saved account name.
				if (AccountManager.accounts[i].name == currentName)
				{
					errored = true;
					errorMessage = ((string)LocalizationManager.gameTextHashTable["menu_error2"]).Replace("<br>", "\n");
				}
			}

			// Make sure that no one else is currently trying to pick a name with that name
			if (!playerBox.profileMenuMode)
			{
				// Outside profile menu mode, the name is also checked against the pending
				// temporaryNewAccount of every other box, so two players can't claim the same name
				// at once.
				for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++)
				{
					if (playerBox != MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i])
					{
						if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].temporaryNewAccount != null)
						{
							if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].temporaryNewAccount.name == currentName)
							{
								errored = true;
								errorMessage = ((string)LocalizationManager.gameTextHashTable["menu_error2"]).Replace("<br>", "\n");
							}
						}
					}
				}
			}
		}

		// This is set even when validation fails; PlayerBox_NameError reads its name back into
		// currentName when the error is dismissed.
		playerBox.temporaryNewAccount = new Account(currentName, false, 0, 0, 0, 0, 0, 0, 0, 0.0f);

		if (errored)
		{
			playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.NAMEERROR);
			playerBox.boxObject_nameError.GetComponent<PlayerBox_NameError>().error = errorMessage;
		}
		else
		{
			playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.PICKSYMBOL);
		}

	}

}
