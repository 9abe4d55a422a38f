/*
 * Watches the keyboard and up to eight gamepads for a fixed input sequence and, when it completes,
 * activates a reward object and sets a static unlock flag. codeState counts how many steps of the
 * sequence have been matched; Update advances it on the expected input and drops it to 0 on most
 * other inputs. Stick and d-pad axes are turned into edge events through the per-player AxisState
 * arrays, so a held direction counts only once. OpenDLS runs at most once per instance, guarded by
 * dlsOpen.
 */
using UnityEngine;

public class DLS_Code : MonoBehaviour
{

	/// <summary>
	/// Progress through the sequence, from 0 to 6: Down, then A or Space, Down, Down, Y, X, then A
	/// or Left completes it and resets the state to 0.
	/// </summary>
	public int codeState;
	/// <summary>
	/// Last latched direction of an axis, which lets an axis fire once per push instead of on every
	/// frame.
	/// </summary>
	public enum AxisState
	{
		ZERO,
		POS,
		NEG
	}
	public AxisState[] joysticksX;
	public AxisState[] joysticksY;
	public AxisState[] dpadsX;
	public AxisState[] dpadsY;


	bool dlsOpen = false;

	/// <summary>
	/// Static, so the unlock stays set after this object is destroyed or the scene changes.
	/// </summary>
	public static bool hatDanceUnlocked = false;

	public GameObject dlsReward;


	void Start()
	{
		// Eight entries, one per player slot, matching the _P1 to _P8 input names read in Update.
		joysticksX = new AxisState[8];
		joysticksY = new AxisState[8];
		dpadsX = new AxisState[8];
		dpadsY = new AxisState[8];


		codeState = 0;
	}

	void Update()
	{
		if (!gameObject.activeInHierarchy)
			return;


		// Keyboard keys form an else-if chain, so at most one of them is handled per frame; keys
		// not listed leave codeState unchanged.
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			// Repeating Down at step 1 keeps the state at 1 instead of resetting it; otherwise
			// Down moves 0 to 1, 2 to 3 and 3 to 4, and resets it at 4, 5 or 6.
			if (codeState == 1)
				codeState = 1;
			else if (codeState == 0 || codeState == 2 || codeState == 3)
				codeState++;
			else
				codeState = 0;
		}
		else if (Input.GetKeyDown(KeyCode.A))
		{
			if (codeState == 1 || codeState == 6)
			{
				if (codeState == 6)
				{
					codeState = 0;
					if (dlsOpen == false)
					{
						dlsOpen = true;
						OpenDLS();
					}
				}
				else
					codeState++;
			}
			else
				codeState = 0;
		}
		else if (Input.GetKeyDown(KeyCode.Space))
		{
			if (codeState == 1)
				codeState++;
			else
				codeState = 0;
		}
		else if (Input.GetKeyDown(KeyCode.Y))
		{
			if (codeState == 4)
				codeState++;
			else
				codeState = 0;
		}
		else if (Input.GetKeyDown(KeyCode.X))
		{
			if (codeState == 5)
				codeState++;
			else
				codeState = 0;
		}
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			// Left only completes the final step and never advances an earlier one.
			if (codeState == 6)
			{
				codeState = 0;
				if (dlsOpen == false)
				{
					dlsOpen = true;
					OpenDLS();
				}
			}
			else
				codeState = 0;
		}

		// Every pad slot is checked on every frame, in addition to the keyboard, so any pad can
		// enter the sequence.
		for(int i = 0; i < 8; i++)
		{
			if (Input.GetButtonDown("A_P" + (i + 1)))
			{
				if (codeState == 1)
					codeState++;
				else if (codeState == 6)
				{
					codeState = 0;
					if (dlsOpen == false)
					{
						dlsOpen = true;
						OpenDLS();
					}
				}
				else
					codeState = 0;
			}
			if (Input.GetButtonDown("X_P" + (i + 1)))
			{
				if (codeState == 5)
					codeState++;
				else
					codeState = 0;
			}
			if (Input.GetButtonDown("Y_P" + (i + 1)))
			{
				if (codeState == 4)
					codeState++;
				else
					codeState = 0;
			}
			// Pushing the stick right past 0.7 resets the sequence on every frame it is held, with
			// no edge latch.
			if (Input.GetAxis("Joystick1X_P" + (i + 1)) > 0.7f)
			{
				if (joysticksX[i] != AxisState.POS)
				{
					joysticksX[i] = AxisState.POS;
				}
				codeState = 0;
			}
			// Left past -0.7 is edge-triggered: the NEG check makes it count once until the stick
			// returns inside 0.5, and it then acts like the Left key.
			if (Input.GetAxis("Joystick1X_P" + (i + 1)) < -0.7f && joysticksX[i] != AxisState.NEG)
			{
				joysticksX[i] = AxisState.NEG;
				if (codeState == 6)
				{
					codeState = 0;
					if (dlsOpen == false)
					{
						dlsOpen = true;
						OpenDLS();
					}
				}
				else
					codeState = 0;
			}
			// The 0.5 release threshold sits below the 0.7 press threshold, so a stick hovering
			// near 0.7 does not trigger again.
			if (Mathf.Abs(Input.GetAxis("Joystick1X_P" + (i + 1))) < 0.5f)
			{	
				joysticksX[i] = AxisState.ZERO;
			}

			// Negative Y is latched as POS and resets the sequence, while positive Y past 0.7 is
			// latched as NEG and acts like the Down key.
			if (Input.GetAxis("Joystick1Y_P" + (i + 1)) < -0.7f)
			{
				if (joysticksY[i] != AxisState.POS)
				{
					joysticksY[i] = AxisState.POS;
				}
				codeState = 0;
			}
			if (Input.GetAxis("Joystick1Y_P" + (i + 1)) > 0.7f && joysticksY[i] != AxisState.NEG)
			{
				joysticksY[i] = AxisState.NEG;
				if (codeState == 1)
					codeState = 1;
				else if (codeState == 0 || codeState == 2 || codeState == 3)
					codeState++;
				else
					codeState = 0;
			}
			if (Mathf.Abs(Input.GetAxis("Joystick1Y_P" + (i + 1))) < 0.5f)
				joysticksY[i] = AxisState.ZERO;

			//dpads
			if (Windows10ControllerFix.controllerUsesWin10[i])
			{
				// The d-pad handling mirrors the stick handling; only the axis name differs, and
				// the _DPAD_W10 axes are used when Windows10ControllerFix flags this pad.
				if (Input.GetAxis("Joystick1X_P" + (i + 1) + "_DPAD_W10") > 0.7f)
				{
					if (dpadsX[i] != AxisState.POS)
					{
						dpadsX[i] = AxisState.POS;
					}
					codeState = 0;
				}
				if (Input.GetAxis("Joystick1X_P" + (i + 1) + "_DPAD_W10") < -0.7f && dpadsX[i] != AxisState.NEG)
				{
					dpadsX[i] = AxisState.NEG;
					if (codeState == 6)
					{
						codeState = 0;
						if (dlsOpen == false)
						{
							dlsOpen = true;
							OpenDLS();
						}
					}
					else
						codeState = 0;
				}
				if (Mathf.Abs(Input.GetAxis("Joystick1X_P" + (i + 1) + "_DPAD_W10")) < 0.5f)
				{
					dpadsX[i] = AxisState.ZERO;
				}

				if (Input.GetAxis("Joystick1Y_P" + (i + 1) + "_DPAD_W10") < -0.7f)
				{
					if (dpadsY[i] != AxisState.POS)
					{
						dpadsY[i] = AxisState.POS;
					}
					codeState = 0;
				}
				if (Input.GetAxis("Joystick1Y_P" + (i + 1) + "_DPAD_W10") > 0.7f && dpadsY[i] != AxisState.NEG)
				{
					dpadsY[i] = AxisState.NEG;
					if (codeState == 1)
						codeState = 1;
					else if (codeState == 0 || codeState == 2 || codeState == 3)
						codeState++;
					else
						codeState = 0;
				}
				if (Mathf.Abs(Input.GetAxis("Joystick1Y_P" + (i + 1) + "_DPAD_W10")) < 0.5f)
					dpadsY[i] = AxisState.ZERO;
			}
			else
			{
				// Same d-pad handling on the plain _DPAD axes, for pads that
				// Windows10ControllerFix does not flag.
				if (Input.GetAxis("Joystick1X_P" + (i + 1) + "_DPAD") > 0.7f)
				{
					if (dpadsX[i] != AxisState.POS)
					{
						dpadsX[i] = AxisState.POS;
					}
					codeState = 0;
				}
				if (Input.GetAxis("Joystick1X_P" + (i + 1) + "_DPAD") < -0.7f && dpadsX[i] != AxisState.NEG)
				{
					dpadsX[i] = AxisState.NEG;
					if (codeState == 6)
					{
						codeState = 0;
						if (dlsOpen == false)
						{
							dlsOpen = true;
							OpenDLS();
						}
					}
					else
						codeState = 0;
				}
				if (Mathf.Abs(Input.GetAxis("Joystick1X_P" + (i + 1) + "_DPAD")) < 0.5f)
				{
					dpadsX[i] = AxisState.ZERO;
				}

				if (Input.GetAxis("Joystick1Y_P" + (i + 1) + "_DPAD") < -0.7f)
				{
					if (dpadsY[i] != AxisState.POS)
					{
						dpadsY[i] = AxisState.POS;
					}
					codeState = 0;
				}
				if (Input.GetAxis("Joystick1Y_P" + (i + 1) + "_DPAD") > 0.7f && dpadsY[i] != AxisState.NEG)
				{
					dpadsY[i] = AxisState.NEG;
					if (codeState == 1)
						codeState = 1;
					else if (codeState == 0 || codeState == 2 || codeState == 3)
						codeState++;
					else
						codeState = 0;
				}
				if (Mathf.Abs(Input.GetAxis("Joystick1Y_P" + (i + 1) + "_DPAD")) < 0.5f)
					dpadsY[i] = AxisState.ZERO;
			}
		}
		
	}

	/// <summary>
	/// Logs to the console, shows the reward object and sets the static unlock; dlsReward has to be
	/// assigned in the Inspector.
	/// </summary>
	public void OpenDLS()
	{
		print("Open");
		dlsReward.SetActive(true);
		hatDanceUnlocked = true;
	}

}
