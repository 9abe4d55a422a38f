using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;

/// <summary>
/// Static registry of connected phones plus a game state string for them. It persists across
/// scenes.
/// </summary>
public class SmartphoneManager : MonoBehaviour {

    public enum ControlSetup { MENU, PLAYERSELECTION, INGAME, INSTANTREPLAY };

    public static List<SmartphoneController> connectedSmartphones;
    public static ControlSetup currentControlSetup;

    void Start() {
        // Keeps the parent object, not only this one, alive across scene loads. This requires the
        // object to have a parent.
        DontDestroyOnLoad(transform.parent.gameObject);//Don't destroy when we switch scenes... passing data between scenes and what not. I like it.
        connectedSmartphones = new List<SmartphoneController>();

        //Default Setting
        currentControlSetup = ControlSetup.MENU;
    }



    //Returns the last data of a smartphone with a specific controller ID;
    public static SmartphoneController GetControllerByID(string ID) {

        //Return the most recent one based on the ID
        //This currently will exclude controllers that didn't join the server. Do not use ones that did not join the server.
        foreach (SmartphoneController smartphoneController in connectedSmartphones) {
            if (smartphoneController.controllerId == ID) {
                return smartphoneController;
            }
        }

        print("No controller with ID " + ID + " exists.");

        return null;
    }


    /// <summary>
    /// Fields split by ';': control mode; comma list of phone IDs; comma list of team per phone, -2
    /// if none; two team colours, or -1; two scores, or 0; time left, or -1. Example:
    /// "0;a,b;-2,-2;-1;-1;0;0;-1".
    /// </summary>
    public static string GameStateToString() {

        string gameStateString = string.Empty;

        //State the game state
        gameStateString += ((int)currentControlSetup) + ";";

        //State the ID's of conencted Smartphones
        for (int i = 0; i < connectedSmartphones.Count; ++i) {
            gameStateString += connectedSmartphones[i].controllerId;

            if(i != connectedSmartphones.Count - 1) {
                gameStateString += ",";
            }
        }

        gameStateString += ";";

        //State Team size for each
        for (int i = 0; i < connectedSmartphones.Count; ++i) {
            //Check if it's in the set or not
            bool inSmartphoneSlot = false;


            if (currentControlSetup == ControlSetup.INGAME || currentControlSetup == ControlSetup.INSTANTREPLAY) {
                for (int teamShownNum = 0; teamShownNum < Globals.gameManager.teams.Count; ++teamShownNum) {
                    for (int memNum = 0; memNum < Globals.gameManager.teams[teamShownNum].members.Count; ++memNum) {

                        // Joystick number 9 is how a phone player is identified, matched by the
                        // phone ID.
                        if (Globals.gameManager.teams[teamShownNum].members[memNum].playerData.joystickNum == 9 && Globals.gameManager.teams[teamShownNum].members[memNum].playerData.joystickId == connectedSmartphones[i].controllerId) {
                            inSmartphoneSlot = true;
                            // A phone matched in several slots would append several team numbers
                            // with no separator between them.
                            gameStateString += teamShownNum;
                        }
                    }
                }

                gameStateString += (inSmartphoneSlot) ? string.Empty : "-2";
            } else if (currentControlSetup == ControlSetup.PLAYERSELECTION) {


                for (int j = 0; j < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; ++j) {
                    if (MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[j].controllerNumber == 9 && MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[j].controllerId == connectedSmartphones[i].controllerId) {
                        inSmartphoneSlot = true;

                        gameStateString += MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[j].currentTeam;
                    }
                }


                gameStateString += (inSmartphoneSlot) ? string.Empty : "-2";
            } else if (currentControlSetup == ControlSetup.MENU) {
                //No need to add anything
                gameStateString += "-2";
            }

            if (i != connectedSmartphones.Count - 1) {
                gameStateString += ",";
            }
        }

        gameStateString += ";";

        //State Team Colors for each
        if (currentControlSetup == ControlSetup.PLAYERSELECTION || currentControlSetup == ControlSetup.INGAME || currentControlSetup == ControlSetup.INSTANTREPLAY) {
            gameStateString += ((int)ColorManager.team1Color) + ";";
            gameStateString += ((int)ColorManager.team2Color) + ";";
        } else {
            gameStateString += "-1;-1;";
        }


        if (currentControlSetup == ControlSetup.INGAME || currentControlSetup == ControlSetup.INSTANTREPLAY) {
            //Score for each
            gameStateString += Globals.gameManager.teams[0].score + ";";
            gameStateString += Globals.gameManager.teams[1].score + ";";
        } else {
            gameStateString += "0;0;";
        }


        if (currentControlSetup == ControlSetup.INGAME) {
            //Time left
            if(GameModeManager.gameMode == GameModeManager.GameMode.TIMED) {
                gameStateString += Globals.gameManager.guiTimer.timeLeft.ToString(System.Globalization.CultureInfo.InvariantCulture);
            } else {
                gameStateString += -1;
            }
        } else {
            gameStateString += -1;
        }



        return gameStateString;

    }

}
