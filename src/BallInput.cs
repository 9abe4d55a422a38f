/*
 * Each frame this reads a human player's left stick from InputSurrogate, filters it through a
 * cross-shaped deadzone and caps both axis vectors at length 1. Other components read axis1Input
 * for movement and aim, and mouse aiming writes axis2Input from outside. AI players are skipped,
 * so their fields keep whatever is written into them.
 */
using UnityEngine;

public class BallInput : MonoBehaviour {
	public Vector2 axis1Input;
	public Vector2 axis2Input;

	public string axisName_x1;
	public string axisName_y1;

	public string axisName_x2;
	public string axisName_y2;

	public string axisName_charge;
	public string buttonName_charge;
	public string buttonName_chargeAlt;

	public string buttonName_shoot;
	public string buttonName_shootAlt;
	public string buttonName_sprint;
	public string buttonName_sprintAlt;
	public string buttonName_callPass;

	public Vector2 deadzones;

	void Start () {
		axis1Input = new Vector2();
		axis2Input = new Vector2();

		// Start overwrites any deadzone value set on the component with 0.2 per axis.
		deadzones = new Vector2(0.2f, 0.2f);
	}

	/// <summary>
	/// When one component passes its deadzone, the other's threshold drops to zero so small
	/// off-axis values survive; (0.5, 0.1) stays unchanged, while (0.1, 0.15) becomes (0, 0).
	/// </summary>
	Vector2 ApplyDeadzones (Vector2 input) {
		Vector2 tempDeadzones = deadzones;

		if (Mathf.Abs(input.x) > deadzones.x) {
			tempDeadzones.y = 0;
		} if (Mathf.Abs(input.y) > deadzones.y) {
			tempDeadzones.x = 0;
		}

		Vector2 outputVec = input;

		if (Mathf.Abs(input.x) < tempDeadzones.x) {
			outputVec.x = 0;
		} if (Mathf.Abs(input.y) < tempDeadzones.y) {
			outputVec.y = 0;
		}

		return outputVec;
	}
	
	void Update () {
		if (GetComponent<BallData>().AI == false) {
			// Only fetch axis values and stuff for non-mouse players
			if (GetComponent<BallData>().playerData.joystickNum <= 8) {
				// Send in our joystick number
				// -1 because we want 1-8 but the Surrogate Instance is 0-7
				axis1Input = new Vector2 (InputSurrogate.Instance.GetAxis (GetComponent<BallData>().playerData.joystickNum - 1, ControlAxes.LeftHorizontal), InputSurrogate.Instance.GetAxis (GetComponent<BallData>().playerData.joystickNum - 1, ControlAxes.LeftVertical));
				// Joystick players get a zero right-stick vector here every frame.
				axis2Input = new Vector2 ();

				axis1Input = ApplyDeadzones(axis1Input);
				axis2Input = ApplyDeadzones(axis2Input);
			}
			
			// Normalize if we're past 1
			if (axis1Input.magnitude > 1.0f) {
				// (1, 1), of length 1.414, becomes about (0.707, 0.707), so diagonals are no
				// faster.
				axis1Input = axis1Input.normalized;
			} if (axis2Input.magnitude > 1.0f) {
				axis2Input = axis2Input.normalized;
			}
		}
	}
}
