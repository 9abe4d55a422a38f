/*
 * On Start, broadcasts "backToTeam" to controllers when the previous scene was MatchOver or
 * Arena3D.
 */
using UnityEngine;

public class AirConsoleBackToPlayerSelect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(ProfileManager.Instance.lastScene == "MatchOver" || ProfileManager.Instance.lastScene == "Arena3D")
		{
			NDream.AirConsole.AirConsole.instance.Broadcast("backToTeam");
		}
	
	}
	
}
