/*
 * Sends colour messages to AirConsole controllers through a static instance set in Awake.
 * ChangeColor converts a zero-based player number to a device id and messages only active players.
 * UpdateMaster sends both team colours to the master controller as two messages. With
 * changeOnStart set, Start sends startColor to player numbers 0 to 7.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using NDream.AirConsole;
using Newtonsoft.Json.Linq;

public class AirConsoleColorChanger : MonoBehaviour
{
    public static AirConsoleColorChanger instance;

    public bool changeOnStart;
    public int startColor;

    void Awake()
    {
        instance = this;
    }

    public void UpdateMaster(int team1Color, int team2Color)
    {
        // The payload is a plain "key:value" string, such as "team1Color:3" for colour 3.
        AirConsole.instance.Message(AirConsole.instance.GetMasterControllerDeviceId(), "team1Color:" + team1Color.ToString());
        AirConsole.instance.Message(AirConsole.instance.GetMasterControllerDeviceId(), "team2Color:" + team2Color.ToString());
    }

    public void ChangeColor(int color, int controllerNumber)
    {
        int deviceId = AirConsole.instance.ConvertPlayerNumberToDeviceId(controllerNumber);
        // Player numbers with no active device are skipped, so the eight-slot loop in Start sends
        // nothing for empty slots.
        if (AirConsole.instance.GetActivePlayerDeviceIds.Contains(deviceId))
        {
            ACDebug.instance.AddText("Changing Color for Player " + controllerNumber.ToString() + "  with device id  " + deviceId.ToString(), true);
            AirConsole.instance.Message(deviceId, "color:" + color.ToString());
        }
    }

    void Start()
    {
        if (changeOnStart)
        {
            for (int i = 0; i < 8; i++)
            {
                ChangeColor(startColor, i);
            }
        }
    }
}
