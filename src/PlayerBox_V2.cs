/*
 * Controls one player's slot in the lobby: which sub-panel is showing, which controller and
 * account it belongs to, and which team it has joined. ChangeStateTo shows only the child for the
 * new state and then re-initializes all eight child scripts, so entering any state resets every
 * panel. SignIn and SignOut bind or release a controller, and Update reads vertical input to join
 * or leave a team while animating the box's height and vertical lines. ChangeTeamsTo reads every
 * box in the player-selection manager, trims AI counts to keep the total at ten or fewer, and
 * recolours each active player's AirConsole controller.
 */
using UnityEngine;

public class PlayerBox_V2 : MonoBehaviour {
    public enum PlayerBoxState
    {
        BLANK,
        PRESSSTART,
        CHOOSEACCOUNT,
        SIGNEDIN,
        CREATEACCOUTNNAME,
        PICKSYMBOL,
        NAMEERROR,
        LOGINERROR
    }

    public PlayerBoxState currentState;

    public GameObject boxObject_pressStart;
    public GameObject boxObject_chooseAccount;
    public GameObject boxObject_signedIn;
    public GameObject boxObject_createAccountName;
    public GameObject boxObject_pickSymbol;
    public GameObject boxObject_nameError;
    public GameObject boxObject_loginError;
    public GameObject boxObject_colorChange;

    /// <summary>
    /// -1 when unbound; otherwise 0 for the keyboard, 1–8 for gamepads, or 9 for a smartphone
    /// identified by controllerId.
    /// </summary>
    public int controllerNumber = -1;
    public string controllerId;

    public bool boxActive = true;

    /// <summary>
    /// Holds the name and symbol being chosen during account creation until PlayerBox_PickSymbol
    /// creates the real account.
    /// </summary>
    public Account temporaryNewAccount;
    public Account playerAccount;
    /// <summary>
    /// -1 for no team, otherwise 0 or 1.
    /// </summary>
    public int currentTeam = -1;

    /// <summary>
    /// Latch that each team change sets false. It turns true again only once the stick is back
    /// inside the deadzone, so one push moves at most one step.
    /// </summary>
    bool readyToChangeTeams = false;
    float deadzone = 0.666f;

    float movementSpeed = 6f;
    /// <summary>
    /// Endpoints of a team slide; movementTimer runs from 0 to 1 between them at 6 per second,
    /// about 1/6 s.
    /// </summary>
    float startingYPosition;
    float targetYPosition;
    float movementTimer;

    public AnimationCurve movementCurve;

    float lineScaleSpeed = 4f;
    float currentLineScale;
    float targetLineScale;
    public AnimationCurve lineScaleCurve;
    public GameObject verticalLines;

    public bool profileMenuMode = false;
    
    /// <summary>
    /// Passes this box to every sub-panel script, whether its object is active or not.
    /// </summary>
    public void Initialize() {
        boxObject_pressStart.GetComponent<PlayerBox_PressStart>().Initialize(this);
        boxObject_chooseAccount.GetComponent<PlayerBox_ChooseAccount>().Initialize(this);
        boxObject_signedIn.GetComponent<PlayerBox_SignedIn>().Initialize(this);
        boxObject_createAccountName.GetComponent<PlayerBox_CreateAccountName>().Initialize(this);
        boxObject_pickSymbol.GetComponent<PlayerBox_PickSymbol>().Initialize(this);
        boxObject_nameError.GetComponent<PlayerBox_NameError>().Initialize(this);
        boxObject_loginError.GetComponent<PlayerBox_LoginError>().Initialize(this);
        boxObject_colorChange.GetComponent<PlayerBox_ColorChange>().Initialize(this);
    }

    /// <summary>
    /// BLANK matches no child, so all seven panels hide. The colour-change object is never toggled
    /// here but is still re-initialized.
    /// </summary>
    public void ChangeStateTo(PlayerBoxState newState) {
        boxObject_pressStart.SetActive(newState == PlayerBoxState.PRESSSTART);
        boxObject_chooseAccount.SetActive(newState == PlayerBoxState.CHOOSEACCOUNT);
        boxObject_signedIn.SetActive(newState == PlayerBoxState.SIGNEDIN);
        boxObject_createAccountName.SetActive(newState == PlayerBoxState.CREATEACCOUTNNAME);
        boxObject_pickSymbol.SetActive(newState == PlayerBoxState.PICKSYMBOL);
        boxObject_nameError.SetActive(newState == PlayerBoxState.NAMEERROR);
        boxObject_loginError.SetActive(newState == PlayerBoxState.LOGINERROR);

        currentState = newState;

        Initialize();
    }

    public void SignIn(int controllerNumber_) {
        controllerNumber = controllerNumber_;

        // AirConsole player numbers start at 0, so controllerNumber_ - 1. A phone's box only
        // becomes active if a saved account has exactly the player's nickname; the keyboard has no
        // nickname and picks its account in the box.
        string nickname = NDream.AirConsole.AirConsole.instance.GetNickname(NDream.AirConsole.AirConsole.instance.ConvertPlayerNumberToDeviceId(controllerNumber_ - 1));
        ACDebug.instance.AddText("Joining with Nickname: " + nickname, true);
        AccountManager.LoadAccounts();
        Account foundAccount = AccountManager.accounts.Find(account => account.name == nickname);
        if (foundAccount != null) {
            playerAccount = foundAccount;
            ChangeStateTo(PlayerBoxState.SIGNEDIN);
            boxActive = true;
        } else if (controllerNumber_ == 0) {
            ChangeStateTo(PlayerBoxState.CHOOSEACCOUNT);
            boxActive = true;
        }
    }

    public void SignIn(string controllerId_) {
        controllerId = controllerId_;
        // 9 is above the gamepad range, so every input read for this box takes the smartphone
        // branch.
        controllerNumber = 9;

        ChangeStateTo(PlayerBoxState.CHOOSEACCOUNT);
        boxActive = true;
    }

    public void SignOut() {
        // The team is cleared after the state turns BLANK, so ChangeTeamsTo no longer counts this
        // box as signed in.
        controllerNumber = -1;
        ChangeStateTo(PlayerBoxState.BLANK);
        ChangeTeamsTo(-1);
        playerAccount = null;
        boxActive = false;
    }

    void Start() {
        // In the profile menu the box skips sign-in: it binds to the keyboard and opens straight
        // on name entry.
        Initialize();
        if (profileMenuMode) {
            controllerNumber = 0;
            boxActive = true;
            ChangeStateTo(PlayerBoxState.CREATEACCOUTNNAME);
        }
    }

    void Update() {
        // The profile menu has no teams, so input, the slide and the line animation all stop here.
        if (profileMenuMode) {
            return;
        }
        if (boxActive) {
            float verticalAxis = 0;
            if (controllerNumber == 0) {
                verticalAxis = Input.GetAxisRaw("VerticalKeyboard");
            } else if (controllerNumber <= 8) {
                verticalAxis = InputSurrogate.Instance.GetAxis(controllerNumber - 1, ControlAxes.LeftVertical);
            } else {
                // Smartphone y is negated before use.
                verticalAxis = -SmartphoneManager.GetControllerByID(controllerId).movementAxis.y;
            }

            if (readyToChangeTeams) {
                // Past the deadzone one way joins team 0 from no team or leaves team 1; the other
                // way joins team 1 or leaves team 0. Leaving is blocked while options are open,
                // but joining is not.
                if (verticalAxis < -deadzone) {
                    if (currentTeam == -1) {
                        ChangeTeamsTo(0);
                    } else if (currentTeam == 1 && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened) {
                        ChangeTeamsTo(-1);
                    }
                } else if (verticalAxis > deadzone) {
                    if (currentTeam == -1) {
                        ChangeTeamsTo(1);
                    } else if (currentTeam == 0 && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened) {
                        ChangeTeamsTo(-1);
                    }
                }
            }
            if (Mathf.Abs(verticalAxis) < deadzone) {
                readyToChangeTeams = true;
            }
            
        } else {
            // An inactive box drops its team directly, without the slide or recolouring that
            // ChangeTeamsTo does.
            currentTeam = -1;
        }

        movementTimer = Mathf.MoveTowards(movementTimer, 1f, Time.deltaTime * movementSpeed);

        // Keeps x, sets y along movementCurve between the slide endpoints, and forces z to 0.
        transform.localPosition = new Vector3(transform.localPosition.x, Map.map(movementCurve.Evaluate(movementTimer), 0f, 1f, startingYPosition, targetYPosition), 0f);

        // The vertical lines collapse in BLANK and open in every other state. They take 0.25 s at
        // 4 per second, shaped by lineScaleCurve.
        if (currentState == PlayerBoxState.BLANK) {
            targetLineScale = 0f;
        } else {
            targetLineScale = 1f;
        }

        currentLineScale = Mathf.MoveTowards(currentLineScale, targetLineScale, Time.deltaTime * lineScaleSpeed);

        verticalLines.transform.localScale = new Vector3(1f, lineScaleCurve.Evaluate(currentLineScale), 1f);
    }

    public void ChangeTeamsTo(int newTeam) {
        readyToChangeTeams = false;
        currentTeam = newTeam;
        // Slides from wherever the box is now: to y 3.5 for team 0, -3.5 for team 1, and 0 for no
        // team.
        startingYPosition = transform.localPosition.y;

        if (newTeam == -1) {
            targetYPosition = 0f;
        } else if (newTeam == 1) {
            targetYPosition = -3.5f;
        } else if (newTeam == 0) {
            targetYPosition = 3.5f;
        }

        movementTimer = 0f;

        // currentTeam is already updated, so this box counts under its new team if signed in. A
        // signed-in box not on team 0, including one with no team, is added to the team 1 count.
        int currentTeam0HumanCount = 0;
        int currentTeam1HumanCount = 0;
        for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++) {
            PlayerBox_V2 tempBox = MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i];
            if (tempBox.currentState == PlayerBoxState.SIGNEDIN) {
                if (tempBox.currentTeam == 0) {
                    currentTeam0HumanCount++;
                } else {
                    currentTeam1HumanCount++;
                }
            }
        }

        int team0Total = currentTeam0HumanCount + MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue;
        int team1Total = currentTeam1HumanCount + MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue;

        // Caps humans plus AI at 10 by removing one AI from the joined team, or from the other
        // team if the joined one has none. Example: 2 humans and 5 AI on team 0 plus 1 and 3 on
        // team 1 make 11, so joining team 0 scrolls team 0's AI down to 4. Leaving a team removes
        // no AI.
        if (team0Total + team1Total > 10) {
            if (newTeam == 0) {
                if (MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue > 0) {
                    MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.Scroll(-1);
                } else if (MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue > 0) {
                    MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.Scroll(-1);
                }
            } else if (newTeam == 1) {
                if (MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue > 0) {
                    MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.Scroll(-1);
                } else if (MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue > 0) {
                    MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.Scroll(-1);
                }
            }
        }

        // Tints each active box's AirConsole device at player index controllerNumber - 1: team 1
        // gets team2Color, team 0 gets team1Color, and no team gets 0.
        for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++) {
            if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].boxActive) {
                if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == 1) {
                    AirConsoleColorChanger.instance.ChangeColor((int)ColorManager.team2Color, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                } else if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == 0) {
                    AirConsoleColorChanger.instance.ChangeColor((int)ColorManager.team1Color, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                } else {
                    AirConsoleColorChanger.instance.ChangeColor(0, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                }
            }
        }

    }
}
