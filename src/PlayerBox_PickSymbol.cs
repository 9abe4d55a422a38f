/*
 * Runs the symbol-picking step of account creation: a five-slot carousel of textures that the
 * player scrolls left or right, then confirms or backs out of. Initialize is called by
 * PlayerBox_V2 on every state change; it resets the selection and the look of each slot and
 * restarts the fade-in, and Update does nothing until that first call. Each frame Update reads one
 * horizontal axis and two buttons from the box's controller. It steps the selection when the stick
 * passes the deadzone and no step animation is running, and re-textures the slots through
 * AssignSymbolObject. On confirm it passes the chosen index to AccountManager.CreateNewAccount.
 */
using UnityEngine;

public class PlayerBox_PickSymbol : MonoBehaviour {
    public PlayerBox_V2 playerBox;
    
    /// <summary>
    /// Axis size a stick must pass to step the carousel; at or below it the held-speed ramp resets.
    /// </summary>
    float deadzone = 0.666f;
    bool initialized = false;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public AnimationCurve movementCurve;
    /// <summary>
    /// Runs from 1 down to 0 during one step animation; no new step is taken until it reaches 0.
    /// </summary>
    float movementTimer = 0f;
    float movementOffset = 0.85f;
    /// <summary>
    /// Rate per second at which movementTimer falls. It starts at 6, so a step lasts about 1/6 s,
    /// climbs toward maxMovementSpeed while the stick is held, and drops back to 6 on release.
    /// </summary>
    float movementSpeed = 6f;
    float maxMovementSpeed = 14f;
    float movementAcceleration = 8f;
    /// <summary>
    /// -1 or 1 for the last step and 0 before any; it sets the sign of the scroll offset.
    /// </summary>
    int movementDirection = 0;

    float fadeInTimer = 0f;
    float fadeInSpeed = 4f;
    public AnimationCurve fadeInCurve;

    public GameObject fadeInElements;

    /// <summary>
    /// The fixed indices 0–4 below expect five slots. Slot i shows symbol currentlySelectedSymbol +
    /// i - 2, so slot 2 is the centre.
    /// </summary>
    public GameObject[] symbolObjects;
    public GameObject scrollObject;

    public TextMesh symbolNameText;
    public TextMesh pickSymbolTitleText;

    /// <summary>
    /// Indexed with the same selection index as symbolTextures; each entry is the localization key
    /// of that symbol's name.
    /// </summary>
    public string[] symbolNames;

    public Texture2D[] symbolTextures;

    int currentlySelectedSymbol = 0;
    
    public void Initialize(PlayerBox_V2 playerBox_) {
        playerBox = playerBox_;
        // Reset before the carousel is filled, so the centred symbol is the one named and saved.
        currentlySelectedSymbol = 0;
        for (int i = 0; i < symbolObjects.Length; i++){
            AssignSymbolObject(symbolObjects[i], (currentlySelectedSymbol + (i - 2)));
        }

        // All slots start hidden and are shown again only by a scroll step.
        symbolObjects[0].GetComponent<PlayerBox_Letter>().SetVisibility(false);
        symbolObjects[1].GetComponent<PlayerBox_Letter>().SetVisibility(false);
        symbolObjects[2].GetComponent<PlayerBox_Letter>().SetVisibility(false);
        symbolObjects[3].GetComponent<PlayerBox_Letter>().SetVisibility(false);
        symbolObjects[4].GetComponent<PlayerBox_Letter>().SetVisibility(false);

        // The centre slot gets full brightness and size 1.333, and its neighbours 0.333 at size 1.
        // Current and target brightness are both set so the look applies at once, without a fade.
        symbolObjects[0].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;
        symbolObjects[1].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;
        symbolObjects[2].GetComponent<PlayerBox_Letter>().currentBrightness = 1f;
        symbolObjects[3].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;
        symbolObjects[4].GetComponent<PlayerBox_Letter>().currentBrightness = 0.333f;

        symbolObjects[0].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
        symbolObjects[1].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
        symbolObjects[2].GetComponent<PlayerBox_Letter>().targetBrightness = 1f;
        symbolObjects[3].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
        symbolObjects[4].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;

        symbolObjects[0].GetComponent<PlayerBox_Letter>().targetSize = 1f;
        symbolObjects[1].GetComponent<PlayerBox_Letter>().targetSize = 1f;
        symbolObjects[2].GetComponent<PlayerBox_Letter>().targetSize = 1.333f;
        symbolObjects[3].GetComponent<PlayerBox_Letter>().targetSize = 1f;
        symbolObjects[4].GetComponent<PlayerBox_Letter>().targetSize = 1f;

        symbolNameText.text = LocalizationManager.gameTextHashTable[symbolNames[currentlySelectedSymbol]] as string;

        // Restarts the fade-in of the two titles, which begin fully transparent.
        fadeInTimer = 0f;

        pickSymbolTitleText.color = new Color(1f, 1f, 1f, 0f);
        symbolNameText.color = new Color(1f, 1f, 1f, 0f);
        
        initialized = true;
    }

    void Update() {
        if (initialized) {
        // fadeInTimer climbs from 0 to 1 at 4 per second (0.25 s). Text alpha follows it linearly,
        // and fadeInElements rises from y -0.5 to 0 along fadeInCurve.
        fadeInTimer = Mathf.MoveTowards(fadeInTimer, 1f, Time.deltaTime * fadeInSpeed);
        pickSymbolTitleText.color = new Color(1f, 1f, 1f, fadeInTimer);
        symbolNameText.color = new Color(1f, 1f, 1f, fadeInTimer);

        fadeInElements.transform.localPosition = new Vector3(0f, Map.map(fadeInCurve.Evaluate(fadeInTimer), 0f, 1f, -0.5f, 0f), 0f);

        scrollObject.transform.localPosition = Vector3.zero;

        // Controller 0 is the keyboard, 1–8 are gamepads addressed as index controllerNumber - 1,
        // and any higher number is a smartphone looked up by controllerId.
        float movementAxis = 0;
        if (playerBox.controllerNumber == 0) {
            movementAxis = Input.GetAxisRaw("HorizontalKeyboard");
        } else if (playerBox.controllerNumber <= 8) {
            movementAxis = InputSurrogate.Instance.GetAxis(playerBox.controllerNumber - 1, ControlAxes.LeftHorizontal);
        } else {
            movementAxis = SmartphoneManager.GetControllerByID(playerBox.controllerId).movementAxis.x;
        }
        bool startOrAButtonPressed = false;
        if (playerBox.controllerNumber == 0) {
            startOrAButtonPressed = Input.GetKeyDown(KeyCode.Space);
        } else if (playerBox.controllerNumber <= 8) {
            startOrAButtonPressed = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.A)
                                    || InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.Start);
        } else {
            startOrAButtonPressed = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonA;
        }
        bool backOrBButtonPressed = false;
        if (playerBox.controllerNumber == 0) {
            backOrBButtonPressed = Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape);
        } else if (playerBox.controllerNumber <= 8) {
            // Gamepad B is read through the Unity input name B_P plus the controller number, not
            // through InputSurrogate as A and Start are.
            backOrBButtonPressed = Input.GetButtonDown("B_P" + playerBox.controllerNumber.ToString());
        } else {
            backOrBButtonPressed = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonB;
        }

        // In the profile menu any of the eight gamepads can drive the picker. Their axes are added
        // to the box's own, so opposite pushes cancel out, and an A or B press on any pad counts.
        if (playerBox.profileMenuMode) {
            for (int i = 1; i < 9; i++){
                movementAxis += InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal);
                if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.A)) {
                    startOrAButtonPressed = true;
                }
                if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.B)) {
                    backOrBButtonPressed = true;
                }
            }
        }

        // Input is ignored while a step animates. A held stick keeps movementSpeed ramping by 8
        // per second toward 14, so steps go from about 0.17 s each to about 0.07 s after roughly
        // one second.
        if (movementTimer > 0) {
            movementTimer = Mathf.MoveTowards(movementTimer, 0f, Time.deltaTime * movementSpeed);
            movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);
        } else {
            // A left step moves the selection back, wrapping from 0 to the last symbol.
            if (movementAxis < -deadzone) {
                currentlySelectedSymbol--;
                if (currentlySelectedSymbol < 0) {
                    currentlySelectedSymbol = symbolTextures.Length - 1;
                }
                movementDirection = -1;
                movementTimer = 1f;
                movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);
                // Shrinks the arrow to a quarter of its size; PlayerBox_ScrollArrow grows it back
                // to 1 as feedback.
                leftArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0.25f;
                // On a left step the two left slots are hidden and the centre and right ones are
                // shown; the right step below mirrors this.
                symbolObjects[0].GetComponent<PlayerBox_Letter>().SetVisibility(false);
                symbolObjects[1].GetComponent<PlayerBox_Letter>().SetVisibility(false);
                symbolObjects[2].GetComponent<PlayerBox_Letter>().SetVisibility(true);
                symbolObjects[3].GetComponent<PlayerBox_Letter>().SetVisibility(true);
                symbolObjects[4].GetComponent<PlayerBox_Letter>().SetVisibility(true);
                for (int i = 0; i < symbolObjects.Length; i++){
                    AssignSymbolObject(symbolObjects[i], (currentlySelectedSymbol + (i - 2)));
                }
            } else if (movementAxis > deadzone) {
                currentlySelectedSymbol++;
                if (currentlySelectedSymbol > symbolTextures.Length - 1) {
                    currentlySelectedSymbol = 0;
                }
                movementDirection = 1;
                movementTimer = 1f;
                movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);
                rightArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0.25f;
                symbolObjects[0].GetComponent<PlayerBox_Letter>().SetVisibility(true);
                symbolObjects[1].GetComponent<PlayerBox_Letter>().SetVisibility(true);
                symbolObjects[2].GetComponent<PlayerBox_Letter>().SetVisibility(true);
                symbolObjects[3].GetComponent<PlayerBox_Letter>().SetVisibility(false);
                symbolObjects[4].GetComponent<PlayerBox_Letter>().SetVisibility(false);
                for (int i = 0; i < symbolObjects.Length; i++){
                    AssignSymbolObject(symbolObjects[i], (currentlySelectedSymbol + (i - 2)));
                }
            }
        }

        // Releasing the stick restores the base step speed, so the next press starts slow again.
        if (Mathf.Abs(movementAxis) <= deadzone) {
            movementSpeed = 6f;
        }

        // The outer slots fade out and the inner three stay opaque. Brightness and size are set
        // again every frame to the same values as in Initialize.
        symbolObjects[0].GetComponent<PlayerBox_Letter>().targetOpacity = 0f;
        symbolObjects[1].GetComponent<PlayerBox_Letter>().targetOpacity = 1f;
        symbolObjects[2].GetComponent<PlayerBox_Letter>().targetOpacity = 1f;
        symbolObjects[3].GetComponent<PlayerBox_Letter>().targetOpacity = 1f;
        symbolObjects[4].GetComponent<PlayerBox_Letter>().targetOpacity = 0f;

        symbolObjects[0].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
        symbolObjects[1].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
        symbolObjects[2].GetComponent<PlayerBox_Letter>().targetBrightness = 1f;
        symbolObjects[3].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;
        symbolObjects[4].GetComponent<PlayerBox_Letter>().targetBrightness = 0.333f;

        symbolObjects[0].GetComponent<PlayerBox_Letter>().targetSize = 1f;
        symbolObjects[1].GetComponent<PlayerBox_Letter>().targetSize = 1f;
        symbolObjects[2].GetComponent<PlayerBox_Letter>().targetSize = 1.333f;
        symbolObjects[3].GetComponent<PlayerBox_Letter>().targetSize = 1f;
        symbolObjects[4].GetComponent<PlayerBox_Letter>().targetSize = 1f;

        // Slot fades use the current step speed, so they keep pace as scrolling speeds up.
        for (int i = 0; i < symbolObjects.Length; i++)
        {
            symbolObjects[i].GetComponent<PlayerBox_Letter>().fadeSpeed = movementSpeed;
        }

        // The strip's x offset is movementCurve at the remaining timer, times 0.85 and the step
        // direction. As the timer falls to 0, the strip slides by the curve's change over that
        // span.
        scrollObject.transform.localPosition = new Vector3(movementCurve.Evaluate(movementTimer) * movementOffset * movementDirection, 0f, 0f);

        // Looks up the name key for the selection in LocalizationManager's table; an entry that is
        // not a string gives null text.
        symbolNameText.text = (LocalizationManager.gameTextHashTable[symbolNames[currentlySelectedSymbol]] as string);

        // Back returns to name entry. The name field is written after ChangeStateTo, which re-runs
        // the Initialize of every box.
        if (backOrBButtonPressed) {
            playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.CREATEACCOUTNNAME);
            playerBox.boxObject_createAccountName.GetComponent<PlayerBox_CreateAccountName>().currentName = playerBox.temporaryNewAccount.name;
        }

        // Confirm is checked after back, so if both fire in one frame, confirm's state change is
        // the one that remains.
        if (startOrAButtonPressed) {
            playerBox.temporaryNewAccount.symbol = currentlySelectedSymbol;
            playerBox.playerAccount = AccountManager.CreateNewAccount(playerBox.temporaryNewAccount.name, playerBox.temporaryNewAccount.symbol);

            // From the profile menu, the box is set back to name entry, menu navigation is
            // switched on again, the menu goes back one step and the box's parent object is
            // deactivated.
            if (playerBox.profileMenuMode) {
                playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.CREATEACCOUTNNAME);
                MenuGlobals.menuManager.menuNavigator.navigationActive = true;
                MenuGlobals.menuManager.menuNavigator.PreviousMenu();
                playerBox.transform.parent.gameObject.SetActive(false);
            } else {
                playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.SIGNEDIN);
            }
        }
        }
    }

    /// <summary>
    /// Wraps an offset index by adding or subtracting the texture count once: with 8 textures, -2
    /// becomes 6 and 9 becomes 1. Only offsets within one count of the valid range land on a valid
    /// entry.
    /// </summary>
    public void AssignSymbolObject(GameObject symbolObject, int symbolIndex) {
        int actualValue;

        if (symbolIndex < 0) {
            actualValue = symbolTextures.Length + symbolIndex;
        } else if (symbolIndex >= symbolTextures.Length) {
            actualValue = symbolIndex - symbolTextures.Length;
        } else {
            actualValue = symbolIndex;
        }

        symbolObject.GetComponent<Renderer>().material.mainTexture = symbolTextures[actualValue];
    }
}
