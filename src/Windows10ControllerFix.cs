using UnityEngine;
using UnityEngine.Audio;

// Windows 10 reassigns controllers each time a new one is connected,
// so this script tracks controllers while in-game, to ensure no disconnects/reconnects are fired mid-game

public class Windows10ControllerFix : MonoBehaviour 
{
    public static bool[] controllerUsesWin10;

	void Awake () 
	{
        // One flag per slot in Input.GetJoystickNames order, ten slots in all.
        controllerUsesWin10 = new bool[10];

        // Kept across scene loads so the flags persist between menus and matches.
        DontDestroyOnLoad(gameObject);
	}
	
	void Update()
    {
        string[] joystickNames = Input.GetJoystickNames();

        // We only need a fix if we're on Windows 10
        if(!SystemInfo.operatingSystem.Contains("Windows 10"))
            return;

        for(int i = 0; i < joystickNames.Length; i++)
        {
            // Refreshed every frame. A slot is set when its name contains "Xbox One". On other
            // systems the flags stay false.
            controllerUsesWin10[i] = (joystickNames[i].Contains("Xbox One"));
        }        
    }
}
