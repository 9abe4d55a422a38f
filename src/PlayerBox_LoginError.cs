/*
 * Shows a login error message that fades in at 4 alpha per second after Initialize resets it to
 * transparent. The box returns to CHOOSEACCOUNT as soon as the player presses any confirm or back
 * input on their device.
 */
using UnityEngine;

public class PlayerBox_LoginError : MonoBehaviour
{

	public PlayerBox_V2 playerBox;

	public string error;
	public TextMesh errorText;

	public float currentOpacity;
	public float targetOpacity;
	private float opacityTimer;
	private float opacitySpeed = 4.0f;

	public void Initialize(PlayerBox_V2 playerBox_)
	{
		playerBox = playerBox_;

		errorText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		targetOpacity = 1.0f;
		currentOpacity = 0.0f;
	}

	void Update ()
	{
        // The text is copied every frame, so error can be set after Initialize and still appear.
        errorText.text = error;

        currentOpacity = Mathf.MoveTowards(currentOpacity, targetOpacity, Time.deltaTime * opacitySpeed);
        errorText.color = new Color(1.0f, 1.0f, 1.0f, currentOpacity);

        bool closeButtonDown = false;
        // Space, Backspace or Escape on the keyboard, A, Start or B on a gamepad, and A, B or
        // Start on a smartphone all dismiss the message.
        if (playerBox.controllerNumber == 0)
        {
            closeButtonDown =
             Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape);
        }
        else if (playerBox.controllerNumber <= 8)
        {
            closeButtonDown =
                InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.A) ||
                InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.Start) ||
                InputSurrogate.Instance.GetButtonDown(playerBox.controllerNumber - 1, ControlButtons.B);
        }
        else
        {
            closeButtonDown = SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonA || SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonB || SmartphoneManager.GetControllerByID(playerBox.controllerId).buttonStart;
        }

        if (closeButtonDown)
        {
			playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.CHOOSEACCOUNT);
		}

	}

}
