/*
 * Shows a name validation error that fades in after Initialize and closes on any confirm or back
 * input, much like PlayerBox_LoginError. On dismissal it sends the box back to CREATEACCOUTNNAME
 * and puts the rejected name back into the entry screen, so the player can edit it instead of
 * retyping it.
 */
using UnityEngine;

public class PlayerBox_NameError : MonoBehaviour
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
        errorText.text = error;

        currentOpacity = Mathf.MoveTowards(currentOpacity, targetOpacity, Time.deltaTime * opacitySpeed);
        errorText.color = new Color(1.0f, 1.0f, 1.0f, currentOpacity);

        bool closeButtonDown = false;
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

        if (playerBox.profileMenuMode)
		{
			// In profile menu mode, A, B or Start on any of eight pads also dismisses, read by
			// name as "A_P1" to "Start_P8"; Unity throws if those inputs aren't defined in the
			// Input Manager.
			for (int i = 1; i < 9; i++)
			{
                if (Input.GetButtonDown("A_P" + i) || Input.GetButtonDown("B_P" + i) || Input.GetButtonDown("Start_P" + i))
				{
					closeButtonDown = true;
				}
			}
		}
		if (closeButtonDown)
		{
			playerBox.ChangeStateTo(PlayerBox_V2.PlayerBoxState.CREATEACCOUTNNAME);

			// The rejected name comes from temporaryNewAccount, which ConfirmName fills before it
			// reports an error.
			playerBox.boxObject_createAccountName.GetComponent<PlayerBox_CreateAccountName>().currentName = playerBox.temporaryNewAccount.name;
		}
	}

}
