/*
 * Lets one player box scroll a carousel of alphabetized accounts and pick one, create one or sign
 * out. Initialize must run first, since Update does nothing until then. Each frame reads this
 * box's horizontal axis and its A and B input, steps the selection when allowed and resolves A. It
 * then fills the left, middle and right displays around the selection and slides scrollObject to
 * animate the step.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBox_ChooseAccount : MonoBehaviour {

    public PlayerBox_V2 playerBox;
    bool initialized = false;

    /// <summary>
    /// -1 is the new-account slot, and 0 to Count-1 index accountList. Stepping cycles -1, 0, …,
    /// Count-1, then back to -1.
    /// </summary>
    int currentlySelectedAccount = -1;
    List<Account> accountList;

    public GameObject scrollObject;
    public GameObject leftAccount;
    public GameObject middleAccount;
    public GameObject rightAccount;


    public TextMesh selectAccountText;
    public GameObject leftArrow;
    public GameObject rightArrow;
    /// <summary>
    /// Axis magnitude that counts as a step. Below it, movementSpeed falls back to 4.
    /// </summary>
    float deadzone = 0.666f;
    float movementOffset = 2f;
    float movementSpeed = 6f;
    float maxMovementSpeed = 12f;
    float movementAcceleration = 7f;

    public AnimationCurve movementCurve;
    /// <summary>
    /// Runs from 1 down to 0 after each step. No new step is taken until it reaches 0.
    /// </summary>
    float movementTimer;
    int movementDirection;

    float fadeInTimer;
    float fadeInSpeed = 4f;
    public AnimationCurve fadeInCurve;
    public GameObject fadeInElements;

    /// <summary>
    /// Copies AccountManager's accounts, after sorting them alphabetically, into a new local list.
    /// All three displays are hidden, the title fade restarts, and the selection returns to the
    /// new-account slot.
    /// </summary>
    public void Initialize(PlayerBox_V2 playerBox_)
    {
        playerBox = playerBox_;
        AccountManager.AlphabetizeAccounts();
        accountList = new List<Account>();
        for (int i = 0; i < AccountManager.accounts.Count; i++)
        {
            accountList.Add(AccountManager.accounts[i]);
        }

        leftAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);
        middleAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);
        rightAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);

        fadeInTimer = 0f;
        selectAccountText.color = new Color(1f, 1f, 1f, fadeInTimer);
        currentlySelectedAccount = -1;

        initialized = true;
    }

    void Update()
    {
        if (!initialized)
        {
            return;
        }

        scrollObject.transform.localPosition = Vector3.zero;

        // The title and fadeInElements appear over 0.25 s at fadeInSpeed 4. The elements rise from
        // -0.5 to 0 along fadeInCurve.
        fadeInTimer = Mathf.MoveTowards(fadeInTimer, 1f, Time.deltaTime * fadeInSpeed);
        selectAccountText.color = new Color(1f, 1f, 1f, fadeInTimer);
        fadeInElements.transform.localPosition = new Vector3(0f, Map.map(fadeInCurve.Evaluate(fadeInTimer), 0f, 1f, -0.5f, 0f), 0f);

        //get controller controls
        float buttonAxis = 0f;
        // Controller 0 is the keyboard, and 1 to 8 are InputSurrogate pads at index
        // controllerNumber-1. Anything higher is a smartphone controller found by controllerId,
        // whose buttons are read as current values, not as press edges.
        if (playerBox.controllerNumber == 0)
        {
            buttonAxis = Input.GetAxisRaw("HorizontalKeyboard");
        }
        else if (playerBox.controllerNumber <= 8)
        {
            buttonAxis = InputSurrogate.Instance.GetAxis(playerBox.controllerNumber - 1, ControlAxes.LeftHorizontal);
        }else
        {
            buttonAxis = SmartphoneManager.GetControllerByID(playerBox.controllerId).movementAxis.x;
        }

        bool buttonA = false;
        if (playerBox.controllerNumber == 0)
        {
            buttonA = Input.GetKeyDown(KeyCode.Space);
        }
        else if (playerBox.controllerNumber <= 8)
        {
            buttonA = InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.A);
        }else
        {
            buttonA = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonA;
        }

        //go back to sign in
        bool buttonB = false;
        if (playerBox.controllerNumber == 0)
        {
            // Back on the keyboard fires on key release, not on press.
            buttonB = Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Escape);
        }
        else if (playerBox.controllerNumber <= 8)
        {
            buttonB = InputSurrogate.Instance.GetButtonUp(playerBox.controllerNumber - 1, ControlButtons.B);
        }else
        {
            buttonB = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonB;
        }

        // In profile menu mode, all eight pads drive this box: their axes are summed, and any A or
        // B press counts.
        if (playerBox.profileMenuMode)
        {
            for (int i = 1; i < 9; i++)
            {
                buttonAxis = buttonAxis + InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal);
                if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.A))
                {
                    buttonA = true;
                }
                if (InputSurrogate.Instance.GetButtonDown(i - 1, ControlButtons.B))
                {
                    buttonB = true;
                }
            }
        }

        // While a step animates, movementSpeed also keeps accelerating toward 12 at 7 per second,
        // so holding the stick scrolls faster and faster.
        if (movementTimer > 0f)
        {
            movementTimer = Mathf.MoveTowards(movementTimer, 0f, Time.deltaTime * movementSpeed);
            movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);
        }else
        {
            if (buttonAxis < -deadzone)
            {
                currentlySelectedAccount--;
                // Moving left from -1 gives -2, which wraps to the last account, or stays at -1
                // when the list is empty.
                if (currentlySelectedAccount < -1)
                {
                    if (accountList.Count > 0)
                    {
                        currentlySelectedAccount = accountList.Count - 1;
                    }else
                    {
                        currentlySelectedAccount = -1;
                    }
                }
                movementDirection = -1;
                movementTimer = 1f;
                movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);

                leftArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0.25f;

                leftAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);
                middleAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);
                // The right display now holds the previous middle account. It is shown at full
                // opacity and then fades out, because the targets set below favor the middle.
                rightAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(true);
            }else if (buttonAxis > deadzone)
            {
                currentlySelectedAccount++;
                // Moving right past the last account wraps to the new-account slot.
                if (currentlySelectedAccount > accountList.Count - 1)
                {
                    currentlySelectedAccount = -1;
                }
                movementDirection = 1;
                movementTimer = 1f;
                movementSpeed = Mathf.MoveTowards(movementSpeed, maxMovementSpeed, Time.deltaTime * movementAcceleration);

                rightArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0.25f;

                leftAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(true);
                middleAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);
                rightAccount.GetComponent<PlayerBox_AccountDisplay>().SetVisibility(false);
            }
        }

        if (Mathf.Abs(buttonAxis) <= deadzone)
        {
            movementSpeed = 4f;
        }

        if (buttonA)
        {
            if (currentlySelectedAccount == -1)
            {
                //create account
                playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.CREATEACCOUTNNAME);
            }else
            {
                bool cancel = false;
                // Picking an account fails if any active box, this one included, already has an
                // account of the same name.
                for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++)
                {
                    if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].boxActive && MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].playerAccount != null && accountList[currentlySelectedAccount].name == MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].playerAccount.name)
                    {
                        cancel = true;
                        break;
                    }
                }

                if (cancel)
                {
                    playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.LOGINERROR);
                    // The localized error text has its "<br>" markers replaced by line breaks.
                    playerBox.boxObject_loginError.GetComponent<PlayerBox_LoginError>().error = ((string)LocalizationManager.gameTextHashTable["menu_error3"]).Replace("<br>", "\n");
                }else
                {
                    playerBox.playerAccount = accountList[currentlySelectedAccount];
                    playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.SIGNEDIN);
                }
            }
        }

        // Neighbors of the selection: -2 shows the last account, and an index past the end shows
        // blank.
        SetAccountDisplay(leftAccount, currentlySelectedAccount - 1);
        SetAccountDisplay(middleAccount, currentlySelectedAccount);
        SetAccountDisplay(rightAccount, currentlySelectedAccount + 1);

        leftAccount.GetComponent<PlayerBox_AccountDisplay>().targetOpacity = 0f;
        middleAccount.GetComponent<PlayerBox_AccountDisplay>().targetOpacity = 1f;
        rightAccount.GetComponent<PlayerBox_AccountDisplay>().targetOpacity = 0f;
        // Fades track scroll speed, so faster scrolling also crossfades faster.
        leftAccount.GetComponent<PlayerBox_AccountDisplay>().fadeSpeed = movementSpeed;
        middleAccount.GetComponent<PlayerBox_AccountDisplay>().fadeSpeed = movementSpeed;
        rightAccount.GetComponent<PlayerBox_AccountDisplay>().fadeSpeed = movementSpeed;

        // Offsets scrollObject by movementCurve(timer) × 2 in the step's direction, and it settles
        // as the timer falls to 0.
        scrollObject.transform.localPosition = new Vector3(movementCurve.Evaluate(movementTimer) * movementOffset * movementDirection, 0f, 0f);

        if (buttonB)
        {
            // Sign-out is handled last, after this frame's selection and display updates.
            playerBox.SignOut();
        }
    }

    /// <summary>
    /// Maps a carousel index to what a display shows: -1 is the new-account label, and -2 is the
    /// last account, or blank if there are none. An index past the end is blank, and any other
    /// index shows that account.
    /// </summary>
    void SetAccountDisplay(GameObject accountDisplay, int accountNumber)
    {
        if (accountNumber == -1)
        {
            accountDisplay.GetComponent<PlayerBox_AccountDisplay>().SetAsNewAccount();
        }
        else if (accountNumber == -2)
        {
            if (accountList.Count > 0)
            {
                accountDisplay.GetComponent<PlayerBox_AccountDisplay>().SetAccount(accountList[accountList.Count - 1]);
            }
            else
            {
                accountDisplay.GetComponent<PlayerBox_AccountDisplay>().SetAsBlank();
            }
        } else if (accountNumber > accountList.Count - 1)
        {
            accountDisplay.GetComponent<PlayerBox_AccountDisplay>().SetAsBlank();
        }else
        {
            accountDisplay.GetComponent<PlayerBox_AccountDisplay>().SetAccount(accountList[accountNumber]);
        }
    }
}
