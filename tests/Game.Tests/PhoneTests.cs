/*
 * Drives the phone-controller layer through its simulated AirConsole host and a real loopback UDP
 * socket, and checks what the game sees. StartPhones boots the persistent objects and an account
 * manager, then returns the input surrogate. Phones are connected by nickname, and each sent JSON
 * message is expected to change the surrogate's slots, axes and buttons, or the log of messages
 * sent back to each phone. The UDP test checks that the smartphone server's replies and the stored
 * controller state follow each datagram. Several cases run frames between steps because queued
 * input is handled one message per frame.
 */
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NDream.AirConsole;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PhoneTests : EngineTest
{
	/// <summary>
	/// Shorthand for the simulated AirConsole singleton that every phone test talks to.
	/// </summary>
	static AirConsole Phones => AirConsole.instance;

	/// <summary>
	/// Builds the persistent objects and an AccountManager, then runs one frame so their start-up
	/// code has run before the surrogate singleton is handed back.
	/// </summary>
	static InputSurrogate StartPhones()
	{
		Boot.CreatePersistentObjects();
		Make("AccountManager").AddComponent<AccountManager>();
		Host.Frame();
		return InputSurrogate.Instance;
	}

	/// <summary>
	/// Reports the first three input devices as their device ids, with -1 for a slot whose device
	/// is not connected.
	/// </summary>
	static int[] Slots(InputSurrogate input) => input.inputDevices.Take(3).Select(d => d.isConnected ? d.deviceID : -1).ToArray();

	[Fact]
	public void PhoneConnectsWithANicknameAccountMovesItsStickAndButtonsAndFreesItsSlot()
	{
		InputSurrogate input = StartPhones();
		int ann = Phones.Connect("Ann"), bob = Phones.Connect("Bob");
		Assert.Equal(new[] { ann, bob, -1 }, Slots(input));
		Assert.Equal("menu", Phones.MessagesTo(bob)[0]);
		string[] saved = DataManager.Instance.GetString("UserAccounts", "").Split(';');
		Assert.Equal(new[] { "Ann", "Bob" }, saved.Select(a => a.Split(',')[0]));
		// Each stored account is expected to serialise to exactly 22 comma-separated fields.
		Assert.All(saved, a => Assert.Equal(22, a.Split(',').Length));

		// A disconnect frees the slot; the same nickname back on a new device keeps its account but
		// takes the next player number until a phone asks for ConnectMe.
		Phones.Disconnect(ann);
		Assert.Equal(new[] { -1, bob, -1 }, Slots(input));
		int ann2 = Phones.Connect("Ann");
		Assert.Equal(new[] { -1, ann2, -1 }, Slots(input));
		Phones.Send(bob, "{\"ConnectMe\":true}");
		Assert.Equal(new[] { bob, ann2, -1 }, Slots(input));
		// Reconnecting under an existing nickname must reuse its stored account, so the count
		// stays at two.
		Assert.Equal(2, DataManager.Instance.GetString("UserAccounts", "").Split(';').Length);

		// Stick: no height yet asks for the screen size; then a drag of 20 px is half of 4 % of 1000.
		Phones.Send(bob, "{\"xCoordinate\":100,\"yCoordinate\":100}");
		// The size request is checked in ann2's message log, although bob sent the touch.
		Assert.Equal("getScreenSize", Phones.MessagesTo(ann2).Last());
		Phones.Send(bob, "{\"Height\":1000}");
		Phones.Send(bob, "{\"xCoordinate\":100,\"yCoordinate\":100}");
		// The first touch after the height is known only sets the drag origin, so the axis is
		// still zero.
		Assert.Equal(0f, input.GetAxis(0, ControlAxes.LeftHorizontal));
		Phones.Send(bob, "{\"xCoordinate\":120,\"yCoordinate\":80}");
		Assert.Equal(0.5f, input.GetAxis(0, ControlAxes.LeftHorizontal), 4);
		// Moving y from 100 to 80 is 20 px upward, and 20 / 40 gives +0.5 on the vertical axis.
		Assert.Equal(0.5f, input.GetAxis(0, ControlAxes.LeftVertical), 4);
		Phones.Send(bob, "{\"xCoordinate\":-1,\"yCoordinate\":-1}");
		// Coordinates of -1 end the drag, and a query for player -1 then reads zero.
		Assert.Equal(0f, input.GetAxis(-1, ControlAxes.LeftHorizontal));

		// Buttons: one queued message a frame, so a quick press and release keep both edges.
		Phones.Send(bob, "{\"Button\":0,\"State\":0}");
		Host.Frame();
		Assert.True(input.GetButtonDown(0, ControlButtons.A));
		// Player 1 pressed nothing, so only player 0 sees the edge.
		Assert.False(input.GetButtonDown(1, ControlButtons.A));
		Host.Frame();
		// On the next frame the button is still held, but the down edge is gone.
		Assert.True(input.GetButton(0, ControlButtons.A) && !input.GetButtonDown(0, ControlButtons.A));
		// Press and release arrive before a single frame. The down edge is seen on one frame and
		// the up edge on the next, and player index -1 still reports player 1's press.
		Phones.Send(ann2, "{\"Button\":2,\"State\":0}");
		Phones.Send(ann2, "{\"Button\":2,\"State\":1}");
		Host.Frame();
		Assert.True(input.GetButtonDown(-1, ControlButtons.X));
		Host.Frame();
		Assert.True(input.GetButtonUp(1, ControlButtons.X));

		// D-pad: the axis follows the held direction a frame later; the stick is ignored.
		input.currentControlMode = ControlMode.Dpad;
		Phones.Send(ann2, "{\"dPad\":0,\"State\":0}");
		Phones.Send(ann2, "{\"xCoordinate\":300,\"yCoordinate\":300}");
		Host.RunFrames(2);
		// Direction 0 drives the vertical axis to -1, and the stick message sent alongside it
		// leaves the horizontal axis at zero.
		Assert.Equal(-1f, input.GetAxis(1, ControlAxes.LeftVertical));
		Assert.Equal(0f, input.GetAxis(1, ControlAxes.LeftHorizontal));
		Phones.Send(ann2, "{\"dPad\":0,\"State\":1}");
		Host.RunFrames(2);
		Assert.Equal(0f, input.GetAxis(1, ControlAxes.LeftVertical));

		// A phone taking the slot of one that left mid-drag starts its drag from its own first touch.
		input.currentControlMode = ControlMode.Joystick;
		// Bob starts a drag at (100,100) and leaves without releasing. If Cy reused that origin,
		// its touch at 300 would give a non-zero axis, but it is expected to read zero.
		Phones.Send(bob, "{\"xCoordinate\":100,\"yCoordinate\":100}");
		Phones.Disconnect(bob);
		Phones.Disconnect(ann2);
		int cy = Phones.Connect("Cy");
		Phones.Send(cy, "{\"Height\":1000}");
		Phones.Send(cy, "{\"xCoordinate\":300,\"yCoordinate\":300}");
		Assert.Equal(0f, input.GetAxis(0, ControlAxes.LeftHorizontal));
	}

	[Fact]
	public void ScreenAndColourMessagesReachTheRightPhones()
	{
		InputSurrogate input = StartPhones();
		int ann = Phones.Connect("Ann"), bob = Phones.Connect("Bob");
		Phones.Ready();
		GameObject screen = Make("Controllers");
		// The object stays inactive until both components are configured, so their
		// start-on-activation options are set before they run.
		screen.SetActive(false);
		AirConsoleColorChanger colours = screen.AddComponent<AirConsoleColorChanger>();
		colours.changeOnStart = true;
		colours.startColor = 3;
		AirConsoleControllerSwitcher switcher = screen.AddComponent<AirConsoleControllerSwitcher>();
		switcher.switchOnStart = true;
		switcher.startScreen = 1;
		screen.SetActive(true);
		Host.Frame();
		// Team colours reach only ann's log. In the ChangeColor calls the second argument chooses
		// the phone: "color:4" appears only for bob, and "color:6" appears for neither.
		colours.UpdateMaster(2, 5);
		colours.ChangeColor(4, 1);
		colours.ChangeColor(6, 5);
		Assert.Equal(new object[] { "menu", "getScreenSize", "color:3", "game", "team1Color:2", "team2Color:5" }, Phones.MessagesTo(ann));
		Assert.Equal(new object[] { "menu", "getScreenSize", "color:3", "game", "color:4" }, Phones.MessagesTo(bob));
		Assert.Equal(ControlMode.Joystick, input.currentControlMode);
		// A phone that joins late is sent only the current screen.
		Assert.Equal("game", Phones.MessagesTo(Phones.Connect("Cy")).Single());

		// With the last scene set to MainMenu, the team-select manager switches phones to "team"
		// and records it as the current screen.
		ProfileManager.Instance.lastScene = "MainMenu";
		Make("TeamSelect").AddComponent<ACGameSelectManager>();
		Host.Frame();
		Assert.Equal("team", Phones.MessagesTo(bob).Last());
		Assert.Equal("team", input.currentScreen);
		// Coming back from MatchOver into Arena3D, the back-to-player-select component sends
		// "backToTeam", and the header remover hides the default UI.
		ProfileManager.Instance.lastScene = "MatchOver";
		Make("Back").AddComponent<AirConsoleBackToPlayerSelect>();
		Application.LoadLevel("Arena3D");
		Host.Frame();
		Make("Header").AddComponent<AC_RemoveHeader>();
		Host.Frame();
		Assert.Equal("backToTeam", Phones.MessagesTo(ann).Last());
		Assert.False(Phones.defaultUIVisible);
	}

	[Fact]
	public void AnAdPausesPlayAndSoundUntilItEndsAndAGameEndOnlyPauses()
	{
		StartPhones();
		VolumeManager.musicVolume = 0.8f;
		VolumeManager.effectsVolume = 0.6f;
		Make("Ad").AddComponent<AirConsoleAdTest>();
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		// EndAd with no ad shown still resets a changed time scale to 1 and leaves the music
		// volume untouched.
		Time.timeScale = 0.5f;
		Phones.EndAd();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.8f, VolumeManager.musicVolume);

		// A shown ad pauses time and mutes both volumes, and EndAd restores the exact values that
		// were set before it.
		Phones.adAvailable = true;
		Phones.ShowAd();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, VolumeManager.musicVolume + VolumeManager.effectsVolume);
		Phones.EndAd();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.8f, VolumeManager.musicVolume);
		Assert.Equal(0.6f, VolumeManager.effectsVolume);

		// Ending the game pauses and silences music without any later restore.
		Phones.EndGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, VolumeManager.musicVolume);
		// The volumes are static, so they are reset here to keep them from leaking into other
		// tests.
		VolumeManager.musicVolume = 1f;
		VolumeManager.effectsVolume = 1f;
	}

	[Fact]
	public void UdpDatagramsAddAndUpdatePhonesAndAreAnsweredWithTheGameState()
	{
		GameObject holder = Make("Smartphones");
		GameObject server = Make("Server", holder);
		// Both components are added while the object is inactive, so the server starts with its
		// manager present.
		server.SetActive(false);
		server.AddComponent<SmartphoneManager>();
		SmartphoneUDPServer udp = server.AddComponent<SmartphoneUDPServer>();
		server.SetActive(true);
		Host.Frame();
		// The server's socket is bound to a port picked at run time, so the test reads that port
		// back from the socket.
		IPEndPoint address = new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)udp.udpClient.Client.LocalEndPoint).Port);
		// Port 0 lets the OS choose a free local port for the fake phone.
		using (UdpClient phone = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
		{
			// A two-second receive timeout turns a missing reply into a failure instead of a hang.
			phone.Client.ReceiveTimeout = 2000;
			string Exchange(string datagram)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(datagram);
				phone.Send(bytes, bytes.Length, address);
				// Runs up to 100 frames until a reply datagram is waiting, then reads it.
				for (int i = 0; i < 100 && phone.Available == 0; i++)
					Host.Frame();
				IPEndPoint from = null;
				return Encoding.UTF8.GetString(phone.Receive(ref from));
			}
			Assert.Equal("0;p7;-2;-1;-1;0;0;-1", Exchange("p7;0;1;0;0;1;0;0;0;0;0;0;0;0"));
			// A second phone id adds a second entry to each list in the reply.
			Assert.Equal("0;p7,p8;-2,-2;-1;-1;0;0;-1", Exchange("p8;0;0;0;0;0;1;0;0;0;0;0;0;0"));
			// The third datagram is sent only to change p7's state, so its reply is not checked.
			Exchange("p7;-1;0;0;0;0;0;0;0;0;1;0;0;0");
			// A machine whose culture writes a decimal comma still reads the phone's dot.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try { Exchange("p8;0.5;0;0;0;0;1;0;0;0;0;0;0;0"); }
			finally { Thread.CurrentThread.CurrentCulture = culture; }
		}
		SmartphoneController p7 = SmartphoneManager.GetControllerByID("p7");
		Assert.Equal(2, SmartphoneManager.connectedSmartphones.Count);
		// The axes come from the second and third fields: the first p7 datagram gave (0,1), which
		// is now the previous value, and the third gave (-1,0).
		Assert.Equal(new Vector2(0, 1), p7.previousMovementAxis);
		Assert.Equal(new Vector2(-1, 0), p7.movementAxis);
		Assert.True(p7.buttonAHeld && !p7.buttonA);
		Assert.True(SmartphoneManager.GetControllerByID("p8").buttonB);
		// Under the de-DE culture "0.5" still parses as one half, not as five or a parse failure.
		Assert.Equal(new Vector2(0.5f, 0), SmartphoneManager.GetControllerByID("p8").movementAxis);
	}
}
