using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ButtonInput
{
    /// <summary>
    /// pressed is the value applied this frame, and prevPressed is the value from the frame before;
    /// onDown and onUp come from comparing the two.
    /// </summary>
    public bool pressed;
    public bool prevPressed;

    // Computed immediately (local)
    public bool onDown;
    public bool onUp;

    public Queue<bool> messageQueue;    // Where incoming info is buffered before it is made available to the player

    public ButtonInput()
    {
        messageQueue = new Queue<bool>();
    }

    /// <summary>
    /// Only one queued message is applied per frame. A press and a release that arrive together
    /// each get their own frame, so neither edge is lost.
    /// </summary>
    public void Update()
    {
        // Take information out of the networked queue, and store it locally
        if (messageQueue.Count > 0)
            pressed = messageQueue.Dequeue();

        // Reset all local values
        onDown = false;
        onUp = false;

        // Make all local computations using latest information
        if (pressed) 
        {
            if (!prevPressed)
                onDown = true;
        }
        else 
        {
            if (prevPressed)
                onUp = true;
        }

        // Update prevPressed used for next frame
        prevPressed = pressed;
    }

    /// <summary>
    /// The queue is left as it is, so buffered messages still apply on later Updates. Because
    /// prevPressed keeps the held value, a button held at reset reports onUp on the next Update.
    /// </summary>
    public void Reset()
    {
        prevPressed = pressed;
        pressed = false;
        onDown = false;
        onUp = false;
    }
}

/// <summary>
/// A class which represents a client-side input device, and stores the current status of inputs.
/// </summary>
public class InputDevice : MonoBehaviour
{
    public bool isConnected;            // Whether or not this client is connected to the server
    public int deviceID;                // The ID of the device to which this class is surrogating; only unique per-session

	public int screenHeight;			// The height of the playable monitor resolution, as taken from the host computer
	public float dragExtent;			// How far from the center the player must drag the joystick to achieve a full tilt

	public ButtonInput aButton, bButton, xButton, startButton, upButton, downButton, leftButton, rightButton;
	public float horizontalAxis, verticalAxis;

	Vector2 originPosition = new Vector2(-1, -1);

	void Start()
	{
		aButton = new ButtonInput ();
		bButton = new ButtonInput ();
		xButton = new ButtonInput ();
		startButton = new ButtonInput ();
		upButton = new ButtonInput ();
		downButton = new ButtonInput ();
		leftButton = new ButtonInput ();
		rightButton = new ButtonInput ();

		horizontalAxis = 0;
		verticalAxis = 0;
	}

	void Update()
	{
		// These axes use the pressed values from before this frame's dequeue. Up wins over down,
		// and left wins over right; up maps to -1.
		if (InputSurrogate.Instance.currentControlMode == ControlMode.Dpad)
		{
			if (upButton.pressed)
				verticalAxis = -1;
			else if (downButton.pressed)
				verticalAxis = 1;
			else
				verticalAxis = 0;

			if (leftButton.pressed)
				horizontalAxis = -1;
			else if (rightButton.pressed)
				horizontalAxis = 1;
			else
				horizontalAxis = 0;
		}

		// Update inputs
		aButton.Update ();
		bButton.Update ();
		xButton.Update ();
		startButton.Update ();
		upButton.Update ();
		downButton.Update ();
		leftButton.Update ();
		rightButton.Update ();
	}

    public void ConnectDevice(int _deviceID)
    {
        deviceID = _deviceID;
        isConnected = true;

        ResetInputs();
    }

    /// <summary>
    /// The -1 values show there is no setup; a dragExtent of -1 makes UpdateStick ask for the
    /// screen height again.
    /// </summary>
    public void DisconnectDevice()
    {
        isConnected = false;
        deviceID = -1;
		screenHeight = -1;
		dragExtent = -1;

        ResetInputs();
    }

	public void UpdateScreenHeight(int _screenHeight)
	{
		screenHeight = _screenHeight;
		// A full tilt needs a drag of 4% of the host height, for example 1080 * 0.04 = 43.2.
		dragExtent = screenHeight * 0.04f;
	}

	public void UpdateStick(Vector2 latestPosition)
	{
		// D-pad does not implement drag
		if (InputSurrogate.Instance.currentControlMode == ControlMode.Dpad)
			return;

		// If a screen height has not be retrieved, request one now
		if (dragExtent <= 0)
		{
			InputSurrogate.Instance.RequestScreenHeight(deviceID);
			return;
		}

		// Non-interaction will be represented by -1.0
		if (Mathf.Approximately(latestPosition.x, -1.0f) || Mathf.Approximately(latestPosition.y, -1.0f))
		{
			horizontalAxis = 0;
			verticalAxis = 0;

			originPosition = new Vector2(-1, -1);
			return;
		}

		// If origin position has not been set, set it now
		if (Mathf.Approximately(originPosition.x, -1.0f) || Mathf.Approximately(originPosition.y, -1.0f))
		{
			// The first touch only records the origin, so the axes stay unchanged on that frame.
			originPosition = latestPosition;
			return;
		}

		// Otherwise, calculate the horizontal and vertical axes using origin
		// Horizontal (mapped between 1 and -1)
		horizontalAxis = Map.map(latestPosition.x - originPosition.x, -dragExtent, dragExtent, -1.0f, 1.0f);
		// Vertical (mapped between -1 and 1, because y-up for Leap (on their side))
		verticalAxis = Map.map(-(latestPosition.y - originPosition.y), -dragExtent, dragExtent, -1.0f, 1.0f);
	}

    void ResetInputs()
    {
		aButton.Reset ();
		bButton.Reset ();
		xButton.Reset ();
		startButton.Reset ();
		upButton.Reset ();
		downButton.Reset ();
		leftButton.Reset ();
		rightButton.Reset ();

		horizontalAxis = 0;
		verticalAxis = 0;
		originPosition = new Vector2(-1, -1);
    }
}
