/*
 * Stores shared per-slot input state: one keyboard slot plus eight gamepad slots, each with an
 * enable flag and two stick latches.
 */
using UnityEngine;

public class AxisMotion {
	public bool xAxis;
	public bool yAxis;
	public bool controlEnabled;

	public AxisMotion () {
		xAxis = false;
		yAxis = false;
		controlEnabled = true;
	}
}

public class MenuControllers : MonoBehaviour {
	public static int controllerNumber;
	public static int numControllers;
	public static AxisMotion[] axisMotions;

	void Awake () {
		CreateAxes();
	}

	public static void CreateAxes () {
		// One plus eight gives nine slots. Calling this again replaces every slot with a fresh,
		// enabled and unlatched entry.
		numControllers = 1 + 8;
		axisMotions = new AxisMotion[numControllers];
		for (int i = 0; i < numControllers; i++) {
			axisMotions[i] = new AxisMotion();
		}
	}
}
