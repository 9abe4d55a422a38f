/*
 * Lets a signed-in player box that has a team change that team's color with X, while the options
 * panel is closed. colorsAvailable marks the first eight color indices as usable, plus each extra
 * color whose saved flag reads "1". After a change, the new team colors are sent to
 * AirConsoleColorChanger, once as master and then per active box.
 */
using UnityEngine;

public class PlayerBox_ColorChange : MonoBehaviour {

    public PlayerBox_V2 playerBox;

    public bool[] colorsAvailable;

    public void Initialize(PlayerBox_V2 playerBox_)
    {
        playerBox = playerBox_;
    }

    void Start()
    {
        // Indices from CycleTeamColors land here, so TeamColor must have at most 13 values.
        colorsAvailable = new bool[13];
        for (int i = 0; i < 8; i++)
        {
            colorsAvailable[i] = true;
        }
        
        if (DataManager.Instance.GetString("color_glitter", "0") == "1")
        {
            colorsAvailable[(int)TeamColor.GLITTER] = true;
        }
        if (DataManager.Instance.GetString("color_toxic", "0") == "1")
        {
            colorsAvailable[(int)TeamColor.TOXIC] = true;
        }
        if (DataManager.Instance.GetString("color_strobe", "0") == "1")
        {
            colorsAvailable[(int)TeamColor.STROBE] = true;
        }
        if (DataManager.Instance.GetString("color_gold", "0") == "1")
        {
            colorsAvailable[(int)TeamColor.GOLD] = true;
        }
        if (DataManager.Instance.GetString("color_fire", "0") == "1")
        {
            colorsAvailable[(int)TeamColor.FIRE] = true;
        }
    }

    void Update()
    {
        if (playerBox.currentState != PlayerBox_V2.PlayerBoxState.SIGNEDIN)
        {
            return;
        }

        //get controller controls
        bool buttonX = false;
        // X comes from keyboard C or X, from the X button of pad controllerNumber-1, or from a
        // smartphone controller's current buttonX value.
        if (playerBox.controllerNumber == 0)
        {
            if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.X))
            {
                buttonX = true;
            }
        }
        else if (playerBox.controllerNumber <= 8)
        {
            if (InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.X))
            {
                buttonX = true;
            }
        }else
        {
            buttonX = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonX;
        }

        if (buttonX && playerBox.currentTeam != -1 && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened)
        {
            CycleTeamColors();

            AirConsoleColorChanger.instance.UpdateMaster((int)ColorManager.team1Color, (int)ColorManager.team2Color);
            // Each active box gets its team's color at index controllerNumber-1. A box with a team
            // other than 0 or 1 gets 0.
            for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++)
            {
                if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].boxActive)
                {
                    if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == 1)
                    {
                        AirConsoleColorChanger.instance.ChangeColor((int)ColorManager.team2Color, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                    }else if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == 0)
                    {
                        AirConsoleColorChanger.instance.ChangeColor((int)ColorManager.team1Color, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                    }else
                    {
                        AirConsoleColorChanger.instance.ChangeColor(0, MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].controllerNumber - 1);
                    }
                }    
            }
        }
    }

    /// <summary>
    /// Team 1 edits team2Color, and any other team edits team1Color. The color steps by one and
    /// wraps to 0 at the end of TeamColor. If the result equals the other team's color or is not
    /// available, the call repeats from the value just stored, so each retry moves one further. For
    /// example, with team2 on index 5, team 0 stepping from 4 lands on 5 and then moves on to 6.
    /// </summary>
    public void CycleTeamColors()
    {
        TeamColor newColor = TeamColor.GREEN;
        int newColorInt = 0;
        if (playerBox.currentTeam == 1)
        {
            newColorInt = (int)ColorManager.team2Color + 1;
            if (newColorInt >= System.Enum.GetNames(typeof(TeamColor)).Length)
            {
                newColorInt = 0;
            }
            newColor = (TeamColor)newColorInt;
            ColorManager.team2Color = newColor;
        }else
        {
            newColorInt = (int)ColorManager.team1Color + 1;
            if (newColorInt >= System.Enum.GetNames(typeof(TeamColor)).Length)
            {
                newColorInt = 0;
            }
            newColor = (TeamColor)newColorInt;
            ColorManager.team1Color = newColor;
        }

        if (ColorManager.team1Color == ColorManager.team2Color)
        {
            CycleTeamColors();
        } else if (!colorsAvailable[newColorInt])
        {
            CycleTeamColors();
        }
    }
}
