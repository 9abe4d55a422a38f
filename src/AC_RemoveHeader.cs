/*
 * Once at Start, hides AirConsole's default UI in the Arena3D scene and shows it in every other
 * scene.
 */
using UnityEngine;

public class AC_RemoveHeader : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
		if(Application.loadedLevelName == "Arena3D")
		{
			print("AC HEADER REMOVED");
			NDream.AirConsole.AirConsole.instance.ShowDefaultUI(false);
		}
		else
		{
			print("AC HEADER SHOWN");
			NDream.AirConsole.AirConsole.instance.ShowDefaultUI(true);

		}
    }

}
