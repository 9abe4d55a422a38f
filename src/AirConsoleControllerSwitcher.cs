/*
 * Switches every controller between the menu and game screens. SwitchScreen broadcasts "menu" for
 * screen 0 and "game" for any other number, and records the screen and control mode on
 * InputSurrogate. The static instance is set in Awake, and with switchOnStart, Start switches to
 * startScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using NDream.AirConsole;
using Newtonsoft.Json.Linq;

public class AirConsoleControllerSwitcher : MonoBehaviour
{
    public static AirConsoleControllerSwitcher instance;

    public bool switchOnStart;
    public int startScreen;

    void Awake()
    {
        instance = this;
    }

    public void SwitchScreen(int screenNumber)
    {
        // With no active players nothing is broadcast and InputSurrogate's screen and control mode
        // stay unchanged.
        if (AirConsole.instance.GetActivePlayerDeviceIds.Count > 0)
        {
            ACDebug.instance.AddText(screenNumber == 0 ? "menu" : "game", true);
            AirConsole.instance.Broadcast(screenNumber == 0 ? "menu" : "game");
            InputSurrogate.Instance.currentScreen = screenNumber == 0 ? "menu" : "game";
            // Screen 0 means the menu with d-pad input; any other number means the game with joystick
            // input.
            InputSurrogate.Instance.currentControlMode = screenNumber == 0 ? ControlMode.Dpad : ControlMode.Joystick;
        }
    }

    void Start()
    {
        if (switchOnStart)
        {
            SwitchScreen(startScreen);
        }
    }
}
