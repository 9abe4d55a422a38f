/*
 * Moves a selection across a graph of menu fields and turns keyboard and gamepad input into
 * messages. Each field names a method for each direction and button. Names starting with "Select"
 * go to this object, which follows the field's link and plays a sound; any other name goes to the
 * field's own object. Slot 0 of the shared MenuControllers state is the keyboard, and slots 1 and
 * up are gamepads read through InputSurrogate at index i-1. Input is handled only while a field is
 * selected.
 */
using UnityEngine;

public class MenuControllerNavigation : MonoBehaviour {
	/// <summary>
	/// While this is null, Update ignores all input.
	/// </summary>
	public MenuControllerNavigationField selectedField;
	public bool navigationActive;
	public AudioSource scrollSound;
	private bool axis1x_motion;
	private bool axis1y_motion;

	/// <summary>
	/// Mutes one controller slot by clearing its shared enable flag; slot 0 is the keyboard.
	/// </summary>
	public void DisableNavigation (int controller) {
		MenuControllers.axisMotions[controller].controlEnabled = false;
	}
	
	/// <summary>
	/// Besides setting the flag, this shows the selected field's box again, restoring the highlight
	/// after input was blocked.
	/// </summary>
	public void EnableNavigation (int controller) {
		// Shows the selected field's box when a field is selected.
		if (selectedField != null) {
			selectedField.selectionBox.SetActive(true);
		}
		MenuControllers.axisMotions[controller].controlEnabled = true;
	}

	/// <summary>
	/// Hides the old box, follows the left link and shows the new box, so the current field's left
	/// link must be set before this is called.
	/// </summary>
	public void SelectLeft () {
		selectedField.selectionBox.SetActive(false);
		selectedField = selectedField.connectedLeft;
		selectedField.selectionBox.SetActive(true);
		scrollSound.Play();

	}

	/// <summary>
	/// Same step, along the right link.
	/// </summary>
	public void SelectRight () {
		selectedField.selectionBox.SetActive(false);
		selectedField = selectedField.connectedRight;
		selectedField.selectionBox.SetActive(true);
		scrollSound.Play();

	}

	/// <summary>
	/// Same step, along the up link.
	/// </summary>
	public void SelectUp () {
		selectedField.selectionBox.SetActive(false);
		selectedField = selectedField.connectedUp;
		selectedField.selectionBox.SetActive(true);
		scrollSound.Play();

	}

	/// <summary>
	/// Same step, along the down link.
	/// </summary>
	public void SelectDown () {
		selectedField.selectionBox.SetActive(false);
		selectedField = selectedField.connectedDown;
		selectedField.selectionBox.SetActive(true);
		scrollSound.Play();

	}

	void Start () {
		// Needs MenuControllers.CreateAxes to have filled axisMotions; Unity runs Awake calls
		// before Start calls for objects loaded with a scene.
		for (int i = 0; i < MenuControllers.numControllers; i++) {
			EnableNavigation(i);
			MenuControllers.axisMotions[i].controlEnabled = true;

		}

		if (selectedField != null && MenuControllers.controllerNumber != 0) {
			selectedField.selectionBox.SetActive(true);
		}
	}

	void Update () {
		if (selectedField != null) {


			// Keyboard keys are read only while slot 0 is enabled, so DisableNavigation(0) mutes
			// them.
			if (MenuControllers.axisMotions[0].controlEnabled) {
				// Space or Return acts as the A button for the selected field.
				if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
					if (selectedField.button_a != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.button_a, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) {
					// A name starting with "Select" moves the selection here; any other non-empty
					// name goes to the field itself, so a field can handle arrows on its own, such
					// as changing a value. Each direction string must be non-null for StartsWith.
					if (selectedField.axis1_up.StartsWith("Select")) {
						gameObject.SendMessage(selectedField.axis1_up, SendMessageOptions.DontRequireReceiver);
					} else if (selectedField.axis1_up != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.axis1_up, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) {
					if (selectedField.axis1_down.StartsWith("Select")) {
						gameObject.SendMessage(selectedField.axis1_down, SendMessageOptions.DontRequireReceiver);
					} else if (selectedField.axis1_down != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.axis1_down, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) ) {
					if (selectedField.axis1_left.StartsWith("Select")) {
						gameObject.SendMessage(selectedField.axis1_left, SendMessageOptions.DontRequireReceiver);
					} else if (selectedField.axis1_left != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.axis1_left, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) ) {
					if (selectedField.axis1_right.StartsWith("Select")) {
						gameObject.SendMessage(selectedField.axis1_right, SendMessageOptions.DontRequireReceiver);
					} else if (selectedField.axis1_right != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.axis1_right, SendMessageOptions.DontRequireReceiver);
					}
				}
			}


		
			// Gamepad slots start at 1 and read InputSurrogate index i-1. A Select message sent
			// earlier in this Update has already changed selectedField, so later inputs in the
			// same frame act on the new field.
			for (int i = 1; i < MenuControllers.numControllers; i++) {

				if (MenuControllers.axisMotions[i].controlEnabled) {
					// Stick hysteresis: a push beyond 0.6 fires once and latches xAxis, and the
					// latch clears only below 0.4. Holding the stick therefore does not repeat,
					// and readings between 0.4 and 0.6 change nothing.
					if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal)) > 0.6f) {
						if (!MenuControllers.axisMotions[i].xAxis) {
							MenuControllers.axisMotions[i].xAxis = true;
							// A positive horizontal value means right.
							if (InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal) > 0f) {
								if (selectedField.axis1_right.StartsWith("Select")) {
									gameObject.SendMessage(selectedField.axis1_right, SendMessageOptions.DontRequireReceiver);
								} else if (selectedField.axis1_right != string.Empty) {
									selectedField.gameObject.SendMessage(selectedField.axis1_right, SendMessageOptions.DontRequireReceiver);
								}
							} else if (InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal) < 0f) {
								if (selectedField.axis1_left.StartsWith("Select")) {
									gameObject.SendMessage(selectedField.axis1_left, SendMessageOptions.DontRequireReceiver);
								} else if (selectedField.axis1_left != string.Empty) {
									selectedField.gameObject.SendMessage(selectedField.axis1_left, SendMessageOptions.DontRequireReceiver);
								}
							}
						}
					} else if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal)) < 0.4f)
						MenuControllers.axisMotions[i].xAxis = false;
					
					if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftVertical)) > 0.6f) {
						if (!MenuControllers.axisMotions[i].yAxis) {
							MenuControllers.axisMotions[i].yAxis = true;
							// For this axis a negative value moves up and a positive value moves
							// down.
							if (InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftVertical) < 0f) {
								if (selectedField.axis1_up.StartsWith("Select")) {
									gameObject.SendMessage(selectedField.axis1_up, SendMessageOptions.DontRequireReceiver);
								} else if (selectedField.axis1_up != string.Empty) {
									selectedField.gameObject.SendMessage(selectedField.axis1_up, SendMessageOptions.DontRequireReceiver);
								}
							} else if (InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftVertical) > 0f) {
								if (selectedField.axis1_down.StartsWith("Select")) {
									gameObject.SendMessage(selectedField.axis1_down, SendMessageOptions.DontRequireReceiver);
								} else if (selectedField.axis1_down != string.Empty) {
									selectedField.gameObject.SendMessage(selectedField.axis1_down, SendMessageOptions.DontRequireReceiver);
								}
							}
						}
					} else if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftVertical)) < 0.4f)
						MenuControllers.axisMotions[i].yAxis = false;

					// A, B and X each send their field's message on the frame they are pressed;
					// this class never reads the field's Y, L1 or R1 names.
					if (InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.A) && selectedField.button_a != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.button_a, SendMessageOptions.DontRequireReceiver);
					}

					if (InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.B) && selectedField.button_b != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.button_b, SendMessageOptions.DontRequireReceiver);
					}

					if (InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.X) && selectedField.button_x != string.Empty) {
						selectedField.gameObject.SendMessage(selectedField.button_x, SendMessageOptions.DontRequireReceiver);
					}

				}
			}
		}
	}
}
