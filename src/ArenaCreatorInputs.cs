/*
 * Turns keyboard and controller state into per-frame flags that other creator scripts read through
 * the manager's inputs. Update calls Inputs on every frame. At most every 0.1 s it then checks
 * which device was used and, on a change, swaps the controller and keyboard icons.
 * lastUsedKeyboard is static, so one value is shared by every instance.
 */
using UnityEngine;

public class ArenaCreatorInputs : MonoBehaviour {
	public float moveHoldTimer;
	public float moveHoldFrequency = 0.2f;
	public float moveHoldFrequencyMin = 0.05f;
	public float moveHoldFrequencyMax = 0.2f;
	public bool upPressed;
	public bool downPressed;
	public bool leftPressed;
	public bool rightPressed;
	public bool aPressed;
	public bool bPressed;
	public bool xPressed;
	public bool yPressed;
	public bool startPressed;
	public bool selectPressed;
	public bool zoomingIn;
	public bool zoomingOut;
	public static bool lastUsedKeyboard = false;
	public GameObject[] controllerIcons;
	public GameObject[] keyboardIcons;

	void Start() {
		UpdateControlIcons();
	}

	/// <summary>
	/// Direction flags fire once, then repeat while held. The repeat gap starts at 0.2 s and
	/// shrinks by 0.2 s per second down to 0.05 s; after 1 s of holding it is 0.05 s. Letting go of
	/// every direction puts it back to 0.2 s.
	/// </summary>
	public void Inputs() {
		// Direction flags are cleared each frame, so each one is true only on a frame where a
		// repeat fires.
		upPressed = false;
		downPressed = false;
		leftPressed = false;
		rightPressed = false;
		// GetKey is used, so holding a direction keeps firing. Several directions can fire on the
		// same frame: a diagonal stick gives both up and right.
		if (moveHoldTimer <= 0) {
			if (Input.GetKey(KeyCode.W) || Input.GetAxis("Vertical_ALL") > 0.5f) {
				upPressed = true;
				moveHoldTimer = moveHoldFrequency;
			}
			if (Input.GetKey(KeyCode.S) || Input.GetAxis("Vertical_ALL") < -0.5f) {
				downPressed = true;
				moveHoldTimer = moveHoldFrequency;
			}
			if (Input.GetKey(KeyCode.A) || Input.GetAxis("Horizontal_ALL") < -0.5f) {
				leftPressed = true;
				moveHoldTimer = moveHoldFrequency;
			}
			if (Input.GetKey(KeyCode.D) || Input.GetAxis("Horizontal_ALL") > 0.5f) {
				rightPressed = true;
				moveHoldTimer = moveHoldFrequency;
			}
			// The timer has run out and nothing is held, so the repeat gap goes back to its
			// slowest value.
			if (!upPressed && !downPressed && !leftPressed && !rightPressed) { moveHoldFrequency = moveHoldFrequencyMax; }
		} else {
			// With a gap of 0.2, the next repeat fires about 0.2 s after the previous one.
			moveHoldTimer -= Time.deltaTime;
			if (Input.GetKey(KeyCode.W) == false && Input.GetKey(KeyCode.S) == false && Input.GetKey(KeyCode.A) == false && Input.GetKey(KeyCode.D) == false && Mathf.Abs(Input.GetAxis("Horizontal_ALL")) < 0.5f && Mathf.Abs(Input.GetAxis("Vertical_ALL")) < 0.5f) {
				// Zeroing the timer when everything is released lets the next press fire on the
				// very next frame instead of waiting out the gap.
				moveHoldTimer = 0;
				moveHoldFrequency = moveHoldFrequencyMax;
			} else {
				moveHoldFrequency = Mathf.MoveTowards(moveHoldFrequency, moveHoldFrequencyMin, Time.deltaTime * 0.2f);
			}
		}

		// Button flags use GetKeyDown and GetButtonDown, so each is true only on the frame of the
		// press. X has no keyboard key.
		aPressed = (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("A_ALL"));
		bPressed = (Input.GetKeyDown(KeyCode.Delete) || Input.GetButtonDown("B_ALL"));
		yPressed = (Input.GetKeyDown(KeyCode.R) || Input.GetButtonDown("Y_ALL"));
		xPressed = Input.GetButtonDown("X_ALL");
		startPressed = (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Start_ALL"));
		selectPressed = (Input.GetKeyDown(KeyCode.Tab) || Input.GetButtonDown("Back_ALL"));
		// The arrow keys and the stick zoom for as long as they are held.
		zoomingIn = (Input.GetAxis("Joystick2X_ALL") < -0.3f || Input.GetKey(KeyCode.UpArrow));
		zoomingOut = (Input.GetAxis("Joystick2X_ALL") > 0.3f || Input.GetKey(KeyCode.DownArrow));
	}

	/// <summary>
	/// Counts down between device checks. Each check resets it to 0.1 s.
	/// </summary>
	float controlsDisplayTimer;
	bool displayKeyboardControls;

	void Update() {
		Inputs();
		// Inputs runs before the early return, so the flags still update on every frame while the
		// check waits.
		if (controlsDisplayTimer > 0) { controlsDisplayTimer -= Time.deltaTime; return; }
		if (CheckForControlChange()) { UpdateControlIcons(); }
		controlsDisplayTimer = 0.1f;
	}

	/// <summary>
	/// Returns true only when exactly one device was used and it differs from the one shown.
	/// Keyboard keys count while held, but controller buttons only on the frame they are pressed.
	/// </summary>
	bool CheckForControlChange() {
		bool keyboardUse = false;
		bool controllerUse = false;
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D)
			|| Input.GetKey(KeyCode.R) || Input.GetKey(KeyCode.Tab)
			|| Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.UpArrow)
			|| Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.Delete)) { keyboardUse = true; }
		if (Input.GetAxis("Vertical_ALL") > 0.5f || Input.GetAxis("Vertical_ALL") < -0.5f || Input.GetAxis("Horizontal_ALL") > 0.5f || Input.GetAxis("Horizontal_ALL") < -0.5f
			|| Input.GetButtonDown("A_ALL") || Input.GetButtonDown("B_ALL") || Input.GetButtonDown("Y_ALL") || Input.GetButtonDown("Start_ALL") || Input.GetButtonDown("Back_ALL")
			|| Input.GetAxis("Joystick2X_ALL") < -0.3f
			|| Input.GetAxis("Joystick2X_ALL") > 0.3f) { controllerUse = true; }

		// Use of both devices at once is ignored and leaves the icons as they are.
		if (keyboardUse && controllerUse) { return false; }

		if (keyboardUse && !displayKeyboardControls) {
			displayKeyboardControls = true;
			lastUsedKeyboard = true;
			return true;
		} else if (controllerUse && displayKeyboardControls) {
			displayKeyboardControls = false;
			lastUsedKeyboard = false;
			return true;
		} else { return false; }
	}

	void UpdateControlIcons() {
		// Start calls this too, so the icons begin with lastUsedKeyboard's current value, which is
		// false unless it was set earlier.
		for (int i = 0; i < controllerIcons.Length; i++) { controllerIcons[i].SetActive(!lastUsedKeyboard); }
		for (int i = 0; i < keyboardIcons.Length; i++) { keyboardIcons[i].SetActive(lastUsedKeyboard); }
	}
}
