/*
 * Each frame, shows how many joystick names are non-empty by starting from the full count of names
 * and subtracting the blank ones.
 */
using UnityEngine;

public class DeviceCounter : MonoBehaviour {
	public TextMesh controllerCounter;

	void Update () {
		int count = Input.GetJoystickNames().Length;

		for (int i = 0; i < Input.GetJoystickNames().Length; i++) {
			if (Input.GetJoystickNames()[i].Equals(null) || Input.GetJoystickNames()[i].Equals(string.Empty)) {
				count--;
			}
		}

		controllerCounter.text = count.ToString();
	}
}
