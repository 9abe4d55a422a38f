/*
 * On Start, makes this scene's chosen setup the one reported to phones.
 */
using UnityEngine;

public class SmartphoneControlSetupSetter : MonoBehaviour {

    public SmartphoneManager.ControlSetup controlSetup;

	// Use this for initialization
	void Start () {
        SmartphoneManager.currentControlSetup = controlSetup;
	}
}
