/*
 * Connects AirConsole phone controllers to the game's input queries. One persistent instance
 * subscribes to AirConsole events in Start. Connect, disconnect and message callbacks map each
 * device id to a player slot in inputDevices. Gameplay code reads buttons and axes back by player
 * number, or pooled across all slots when the number is negative. Incoming button and d-pad states
 * are only enqueued on the matching ButtonInput; this class never sets pressed, onDown or onUp
 * itself. Ad display and game end mute audio and freeze time, and ad completion restores both.
 */
using UnityEngine;
using System.Collections.Generic;


public class InputSurrogate : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first copy; any later copy destroys its own GameObject, so this one
	/// survives scene loads.
	/// </summary>
	public static InputSurrogate Instance;
	/// <summary>
	/// Indexed directly by AirConsole player number, so it needs an entry for each number handed
	/// out; with SetActivePlayers(8) that means indices 0 to 7.
	/// </summary>
	public List<InputDevice> inputDevices;
	public ControlMode currentControlMode;
	/// <summary>
	/// Sent to each controller as it connects, so the phone can show the matching screen.
	/// </summary>
	public string currentScreen = "menu";
	public string[] arenaNames = {"0001_Boring" , "0002_Turn Around" , "0006_Barbell" , "0007_Padlock" ,"0008_Cellblock H","0012_Castles","0013_Super Footy","0015_Red Valley","0020_The Triangle","0023_Plank"};
	public MatchSettings matchSettings;
	/// <summary>
	/// The integer in a "Button" message indexes this array, so 0 is A, 1 is B, 2 is X and 3 is
	/// START; each name must match a case in GetButtonInput(string).
	/// </summary>
	private string[] buttonNames = new string[]{"A" , "B" , "X" , "START"};
	private string[] dPadNames = new string[]{"UP" , "DOWN" , "LEFT" , "RIGHT"};
	/// <summary>
	/// -1 means no volume has been saved yet; ResumeSession skips restoring audio while it is still
	/// -1.
	/// </summary>
	private float musicVolume = -1;
	private float soundFxVolume = -1;

	void Awake()
	{
		if(Instance != null && Instance != this )
		{
			Destroy(this.gameObject);
			return;
		}
		Instance = this;

		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		matchSettings = new MatchSettings();
		// Subscribing here needs AirConsole.instance to exist by the time Start runs.
		NDream.AirConsole.AirConsole.instance.onMessage += OnMessage;
		NDream.AirConsole.AirConsole.instance.onConnect += OnConnect;
		NDream.AirConsole.AirConsole.instance.onDisconnect += OnDisconnect;
		NDream.AirConsole.AirConsole.instance.onReady += GetScreenSize;
		NDream.AirConsole.AirConsole.instance.onAdShow += PauseSession;
		NDream.AirConsole.AirConsole.instance.onAdComplete += ResumeSession;
		NDream.AirConsole.AirConsole.instance.onGameEnd += PauseSession;
	}

	void GetScreenSize(string code)
	{
		//Ask the controllers for the screen size.
		NDream.AirConsole.AirConsole.instance.Broadcast("getScreenSize");
	}

	/// <summary>
	/// Linear search by device id; returns null when no slot holds that id.
	/// </summary>
	public InputDevice GetDeviceByID(int _deviceID)
	{
		for (int i = 0 ; i < inputDevices.Count ; i++)
		{
			if( inputDevices[i].deviceID == _deviceID)
			{
				return inputDevices[i];
			}
		}
		return null;
	}

	public bool GetButtonDown(int playerNumber , ControlButtons button)
	{
		// Any negative number means any player (a roster's any-controller -1 arrives as -2): the result is true if any device reports the state.
		if(playerNumber < 0)
		{
			for (int i = 0 ; i < inputDevices.Count ; i++)
			{
				if(GetButtonInput(inputDevices[i] , button).onDown)
				{
					return true;
				}
			}
			return false;
		}
		else
		{
			// A non-negative number indexes the list directly, so a number past the end throws
			// instead of returning false.
			return GetButtonInput(inputDevices[playerNumber] , button).onDown;
		}
	}

	public bool GetButton(int playerNumber , ControlButtons button)
	{
		if(playerNumber < 0)
		{
			for (int i = 0 ; i < inputDevices.Count ; i++)
			{
				if(GetButtonInput(inputDevices[i] , button).pressed)
				{
					return true;
				}
			}
			return false;
		}
		else
		{
			return GetButtonInput(inputDevices[playerNumber] , button).pressed;
		}
	}

	public bool GetButtonUp(int playerNumber , ControlButtons button)
	{
		if(playerNumber < 0)
		{
			for (int i = 0 ; i < inputDevices.Count ; i++)
			{
				if(GetButtonInput(inputDevices[i] , button).onUp)
				{
					return true;
				}
			}
			return false;
		}
		else
		{
			return GetButtonInput(inputDevices[playerNumber] , button).onUp;
		}
	}

	public float GetAxis(int playerNumber , ControlAxes axis)
	{
		if(playerNumber < 0)
		{
			// Pooled input adds every device's value and then clamps. Example: 0.8 and 0.6 sum to
			// 1.4 and clamp to 1, while 0.8 and -0.6 give 0.2. Axes other than the two left-stick
			// ones add nothing.
			float value = 0;
			for(int i = 0 ; i <  inputDevices.Count ; i++)
			{
				switch(axis)
				{
					case ControlAxes.LeftHorizontal:
						value += inputDevices[i].horizontalAxis;
						break;
					case ControlAxes.LeftVertical:
						value += inputDevices[i].verticalAxis;
						break;
				}
			}
			
			value = Mathf.Clamp(value , -1.0f , 1.0f);
			return value;
		}
		else
		{
			switch(axis)
			{
				case ControlAxes.LeftHorizontal:
					return inputDevices[playerNumber].horizontalAxis;
				case ControlAxes.LeftVertical:
					return inputDevices[playerNumber].verticalAxis;
				default:
					return 0;
			}
		}
	}

	private void OnConnect(int device_id)
	{
		// Sets eight active players before converting the device id, so the id resolves to a
		// player number that indexes inputDevices.
		NDream.AirConsole.AirConsole.instance.SetActivePlayers(8); 
		inputDevices[NDream.AirConsole.AirConsole.instance.ConvertDeviceIdToPlayerNumber(device_id)].ConnectDevice(device_id);
		NDream.AirConsole.AirConsole.instance.Message(device_id, currentScreen);
		ACDebug.instance.AddText("PLAYER CONNECTED NUMBER IS " + NDream.AirConsole.AirConsole.instance.ConvertDeviceIdToPlayerNumber(device_id) + " Device ID is " + device_id , true);
		
		//Check for an Account
		string deviceName = NDream.AirConsole.AirConsole.instance.GetNickname(device_id);
		// Accounts are reloaded and matched by nickname. A missing name gets a new account with
		// Random.Range(0,42), whose integer form never returns 42.
		AccountManager.LoadAccounts();
		Account deviceAccount = AccountManager.accounts.Find(account => account.name == deviceName);
		if(deviceAccount == null)
		{
			ACDebug.instance.AddText("Connected! New account created with name: " + deviceName , true);
			AccountManager.CreateNewAccount(deviceName , Random.Range(0,42));
		}
		else
		{
			ACDebug.instance.AddText("Connected! Account already exists with name: " + deviceName , true);
		}
	}


	/// <summary>
	/// Runs on a "ConnectMe" message. It clears every slot, then rebuilds them from the controllers
	/// AirConsole currently reports, resending currentScreen to each.
	/// </summary>
	private void ReconnectAll()
	{
		//Clear all devices
		for(int i = 0 ; i < inputDevices.Count ; i++)
		{
			inputDevices[i].DisconnectDevice();
		}
		
		//Get all devices connected at this point and reconnect
		List<int> deviceIds = NDream.AirConsole.AirConsole.instance.GetControllerDeviceIds(); 
		NDream.AirConsole.AirConsole.instance.SetActivePlayers(8);

		// Accounts are loaded once, before the loop, rather than once per device.
		AccountManager.LoadAccounts();
		for(int i =  0 ; i < deviceIds.Count ; i++)
		{
			int playerNumber = NDream.AirConsole.AirConsole.instance.ConvertDeviceIdToPlayerNumber(deviceIds[i]);
			inputDevices[playerNumber].ConnectDevice(deviceIds[i]);
			NDream.AirConsole.AirConsole.instance.Message(deviceIds[i], currentScreen);

			string deviceName = NDream.AirConsole.AirConsole.instance.GetNickname(deviceIds[i]);
			Account deviceAccount = AccountManager.accounts.Find(account => account.name == deviceName);
			if(deviceAccount == null)
			{
				ACDebug.instance.AddText("Connected! New account created with name: " + deviceName , true);
				AccountManager.CreateNewAccount(deviceName , Random.Range(0,42));
			}
			else
			{
				ACDebug.instance.AddText("Connected! Account already exists with name: " + deviceName , true);
			}
		}
	}

	private void OnDisconnect(int device_id)
	{
		// Frees the slot first; player-box cleanup runs only in the PlayerSelection scene.
		GetDeviceByID(device_id).DisconnectDevice();

		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayerSelection")
		{
			//Get currently selected player boxes
			int playerNumber = NDream.AirConsole.AirConsole.instance.ConvertDeviceIdToPlayerNumber(device_id);
			foreach(PlayerBox_V2 playerBox in MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes)
			{
				// Box controller numbers start at 1, so player number 0 matches the box whose
				// controllerNumber is 1.
				if(playerBox.boxActive && playerBox.controllerNumber == playerNumber + 1)
				{
					playerBox.SignOut();
				}
			}

			//Update disperced team numbers
			MenuGlobals.menuManager.acGameSelectManager.UpdateTeamNumbers();
		}
	}

	private void OnMessage(int device_id , Newtonsoft.Json.Linq.JToken data)
	{
		ACDebug.instance.AddText("Message Received from " + device_id + " Player Number is " + NDream.AirConsole.AirConsole.instance.ConvertDeviceIdToPlayerNumber(device_id) , true);
		// The slot is resolved from the device id before the message kind is known, because every
		// handler below writes into it.
		InputDevice inputDevice = inputDevices[NDream.AirConsole.AirConsole.instance.ConvertDeviceIdToPlayerNumber(device_id)];

		//Connection Messages
		if(data["ConnectMe"] != null)
		{
			// This check is a separate if, so a message carrying "ConnectMe" can still be handled
			// by the chain below. In that chain only the first matching key is acted on.
			ReconnectAll();
		}

		//Screen Height Message
		if(data["Height"] != null)
		{
			inputDevice.UpdateScreenHeight((int)data["Height"]);
		}

		//Stick Messages
		else if(data["xCoordinate"] != null)
		{
			// A stick message must carry "yCoordinate" alongside "xCoordinate".
			inputDevice.UpdateStick(new Vector2((float)data["xCoordinate"] , (float)data["yCoordinate"]));
		}

		//Button Messages
		else if(data["Button"] != null)
		{
			// State 0 enqueues true and any other state enqueues false. For example,
			// {"Button":3,"State":0} queues true on the START button.
			if((int)data["State"] == 0)
			{
				
				GetButtonInput(inputDevice , buttonNames[(int)(data["Button"])]).messageQueue.Enqueue(true);
			}
			
			else
			{
				GetButtonInput(inputDevice ,  buttonNames[(int)(data["Button"])]).messageQueue.Enqueue(false);
			}
		}

		//Dpad Messages
		else if(data["dPad"] != null)
		{
			if((int)data["State"] == 0)
			{
				
				// The "dPad" integer indexes dPadNames: 0 is UP, 1 DOWN, 2 LEFT and 3 RIGHT.
				GetButtonInput(inputDevice ,  dPadNames[(int)(data["dPad"])]).messageQueue.Enqueue(true);
			}
			else
			{
				GetButtonInput(inputDevice ,  dPadNames[(int)(data["dPad"])]).messageQueue.Enqueue(false);
			}
		}
	}

	/// <summary>
	/// Maps the enum to the device's ButtonInput and returns null for any value not listed.
	/// </summary>
	private ButtonInput GetButtonInput(InputDevice inputDevice , ControlButtons button)
	{
		switch(button)
		{
			case(ControlButtons.A):
				return inputDevice.aButton;
			case(ControlButtons.B):
				return inputDevice.bButton;
			case(ControlButtons.X):
				return inputDevice.xButton;
			case(ControlButtons.Start):
				return inputDevice.startButton;
			case(ControlButtons.DpadUp):
				// These two cases write to ACDebug on every query, so a per-frame poll logs every
				// frame.
				ACDebug.instance.AddText("Dpad Up requested" , true);
				return inputDevice.upButton;
			case(ControlButtons.DpadDown):
				ACDebug.instance.AddText("Dpad down requested" , true);
				return inputDevice.downButton;
			case(ControlButtons.DpadLeft):
				return inputDevice.leftButton;
			case(ControlButtons.DpadRight):
				return inputDevice.rightButton;

		}

		return null;
	}

	/// <summary>
	/// The string keys match the entries of buttonNames and dPadNames.
	/// </summary>
	private ButtonInput GetButtonInput(InputDevice inputDevice , string messageContent)
	{
		switch(messageContent)
		{
			case("A"):
				return inputDevice.aButton;
			case("B"):
				return inputDevice.bButton;
			case("X"):
				return inputDevice.xButton;
			case("START"):
				return inputDevice.startButton;
			case("UP"):
				return inputDevice.upButton;
			case("DOWN"):
				return inputDevice.downButton;
			case("LEFT"):
				return inputDevice.leftButton;
			case("RIGHT"):
				return inputDevice.rightButton;
		}

		return null;
	}

	public void RequestScreenHeight(int device_id)
	{
		// The device_id argument is not used; the request goes to every controller.
		NDream.AirConsole.AirConsole.instance.Broadcast("getScreenSize");
	}

	//Pause the current application
	private void PauseSession()
	{
		// Current volumes are saved before zeroing, so ResumeSession can put them back.
		musicVolume = VolumeManager.musicVolume;
		soundFxVolume = VolumeManager.effectsVolume;

		VolumeManager.musicVolume = 0.0f;
		VolumeManager.effectsVolume = 0.0f;

		// A timeScale of 0 stops scaled time, which halts time-based gameplay while an ad or the
		// game-end state is showing.
		Time.timeScale = 0.0f;
	}

	/// <summary>
	/// Adapts onAdComplete's string signature to the bool overload.
	/// </summary>
	private void ResumeSession(string code)
	{
		ResumeSession(true);
	}

	//Resume the current application
	private void ResumeSession(bool adShown)
	{
		// When adShown is false nothing is restored and time stays frozen.
		if(adShown)
		{
			// Audio is restored only if a pause saved it, but time scale is reset to 1 either way.
			if(musicVolume != -1.0f)
			{
				VolumeManager.musicVolume = musicVolume;
				VolumeManager.effectsVolume = soundFxVolume;
			}
			Time.timeScale = 1.0f;
		}
	}	
}
