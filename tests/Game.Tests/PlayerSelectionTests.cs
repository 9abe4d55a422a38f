/*
 * These tests drive the player-selection screen, the grid game-setup screen and the legacy level
 * list end to end. Each test builds its scene from components in code, feeds phone messages, axes
 * and key presses, and then asserts on boxes, teams, colours, messages sent to phones and loaded
 * scenes. Wire, Part, Step and Box fill a component's null public fields recursively, so every
 * reference a prefab would hold exists before the object activates. Phone, Tap, Dpad and Axis each
 * finish by running frames, so an assert right after them sees the handled input. Static state
 * such as the roster, colours and game mode survives between tests, so BuildPlayerSelection clears
 * it first.
 */
using System.Linq;
using NDream.AirConsole;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PlayerSelectionTests : EngineTest
{
	/// <summary>
	/// Forty-two one-pixel textures are shared by every Texture2D[] field that Wire fills. The join
	/// test compares a box's symbol with textures[symbol] through Assert.Same, which only passes
	/// because this exact array instance is handed out each time.
	/// </summary>
	static readonly Texture2D[] textures = Enumerable.Range(0, 42).Select(i => new Texture2D(1, 1)).ToArray();
	/// <summary>
	/// Thirteen colours go from (0,0,1) at i = 0 to (12/13,0,1/13) at i = 12, and no two are equal.
	/// The background test can therefore tell which palette index painted a pixel, for example
	/// palette[(int)TeamColor.GOLD].
	/// </summary>
	static readonly Color[] palette = Enumerable.Range(0, 13).Select(i => new Color(i / 13f, 0, 1 - i / 13f)).ToArray();
	/// <summary>
	/// These are reassigned by EnterPlayerSelection or by a test's own setup, so they only describe
	/// the scene of the test currently running.
	/// </summary>
	MenuManager menu;
	PlayerSelectionManager_V2 selection;
	PlayerSelectionOptions_Manager options;

	// Fills the inspector fields a prefab would: display children, curves, arrows, texture and name tables.
	static T Wire<T>(T c) where T : Component
	{
		// GetFields with no binding flags returns the public fields, both instance and static, so
		// private serialized fields are never filled here.
		foreach (var f in c.GetType().GetFields())
		{
			object v = f.GetValue(c);
			System.Type t = f.FieldType;
			// Null strings become "" before the general null check. A string that already holds
			// text falls through to the next branch and is kept.
			if (t == typeof(string) && v == null)
				f.SetValue(c, "");
			else if (v != null || f.IsStatic)
				continue;
			else if (t == typeof(AnimationCurve))
				f.SetValue(c, AnimationCurve.Linear(0, 0, 1, 1));
			else if (t == typeof(GameObject))
				f.SetValue(c, Part(c.gameObject, f.Name));
			else if (t == typeof(TextMesh))
				f.SetValue(c, Part(c.gameObject, f.Name).AddComponent<TextMesh>());
			else if (t == typeof(TextMesh[]))
				f.SetValue(c, Enumerable.Range(0, 13).Select(i => Part(c.gameObject, f.Name).AddComponent<TextMesh>()).ToArray());
			else if (t == typeof(GameObject[]))
				f.SetValue(c, Enumerable.Range(0, 5).Select(i => Wire(Part(c.gameObject, f.Name).AddComponent<PlayerBox_Letter>()).gameObject).ToArray());
			else if (t == typeof(Texture2D[]))
				f.SetValue(c, textures);
			else if (t == typeof(string[]))
				f.SetValue(c, Enumerable.Repeat("", 42).ToArray());
			else if (t == typeof(AudioSource))
				f.SetValue(c, c.gameObject.AddComponent<AudioSource>());
			else if (t == typeof(PlayerBox_AccountDisplay))
				f.SetValue(c, Wire(Part(c.gameObject, f.Name).AddComponent<PlayerBox_AccountDisplay>()));
		}
		return c;
	}

	/// <summary>
	/// A part is a child object with a MeshRenderer, so code that reads its renderer or material
	/// finds one. The name suffix adds more: a name ending in "Arrow" gets a scroll arrow with
	/// startingSize one, and a name ending in "Account" gets a wired account display. Because Wire
	/// names each part after its field, the field name alone decides these extras.
	/// </summary>
	static GameObject Part(GameObject parent, string name)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<MeshRenderer>();
		if (name.EndsWith("Arrow"))
			go.AddComponent<PlayerBox_ScrollArrow>().startingSize = Vector3.one;
		if (name.EndsWith("Account"))
			Wire(go.AddComponent<PlayerBox_AccountDisplay>());
		return go;
	}

	/// <summary>
	/// The step object's active state is set before its component is added and wired, and it
	/// defaults to inactive. Only the step a box starts on is made active, which is the
	/// colour-change step in Box.
	/// </summary>
	static GameObject Step<T>(GameObject box, bool active = false) where T : Component
	{
		GameObject go = Make(typeof(T).Name, box);
		go.SetActive(active);
		Wire(go.AddComponent<T>());
		return go;
	}

	/// <summary>
	/// The box object stays inactive while Wire runs and the step objects are assigned, so its
	/// startup code only runs once every step reference is in place. The assignments below
	/// overwrite whatever Wire put into these references, so each step holds a child with its own
	/// script attached.
	/// </summary>
	static PlayerBox_V2 Box(GameObject parent, int i)
	{
		GameObject go = Make("Box" + i, parent);
		go.SetActive(false);
		PlayerBox_V2 box = Wire(go.AddComponent<PlayerBox_V2>());
		// Every box starts unclaimed. BoxOf only matches boxes whose boxActive is true.
		box.boxActive = false;
		box.boxObject_pressStart = Step<PlayerBox_PressStart>(go);
		box.boxObject_chooseAccount = Step<PlayerBox_ChooseAccount>(go);
		box.boxObject_signedIn = Step<PlayerBox_SignedIn>(go);
		box.boxObject_createAccountName = Step<PlayerBox_CreateAccountName>(go);
		box.boxObject_pickSymbol = Step<PlayerBox_PickSymbol>(go);
		box.boxObject_nameError = Step<PlayerBox_NameError>(go);
		box.boxObject_loginError = Step<PlayerBox_LoginError>(go);
		box.boxObject_colorChange = Step<PlayerBox_ColorChange>(go, true);
		go.SetActive(true);
		return box;
	}

	/// <summary>
	/// The scroller is made a child of the options panel, so this must only be called after options
	/// is assigned. The AI count scrollers use a maximum of 10 and the difficulty scrollers use 2.
	/// </summary>
	PlayerSelectionOptions_Scroller Scroller(string name, int max)
	{
		PlayerSelectionOptions_Scroller s = Wire(Make(name, options.gameObject).AddComponent<PlayerSelectionOptions_Scroller>());
		s.maxValue = max;
		return s;
	}

	// The PlayerSelection scene as its inspector would hold it, after the persistent objects of the splash.
	void BuildPlayerSelection(string unlocked = null)
	{
		// These statics outlive a scene. Without this reset, a roster, a created-match flag,
		// assigned colours, AI skills or the language from an earlier test would carry into this
		// one.
		PlayerSelectionManager_V2.players = null;
		ACGameSelectManager.matchCreated = false;
		ColorManager.colorsAssigned = false;
		AIDifficultyManager.skill_shooting = null;
		LocalizationManager.language = "English";
		Boot.CreatePersistentObjects();
		// "MainMenu" as the last scene makes the screen start fresh. The return test sets
		// "MatchOver" instead, and then expects the earlier boxes, teams and AI counts to be
		// restored.
		ProfileManager.Instance.lastScene = "MainMenu";
		// A non-null key is stored as "1". For example, "color_toxic" lets the colour test cycle
		// onto TOXIC.
		if (unlocked != null)
			DataManager.Instance.SetString(unlocked, "1");
		EnterPlayerSelection();
	}

	void EnterPlayerSelection()
	{
		// The scene is loaded and a frame is run before any menu object exists. The scenes list
		// asserted later starts with "PlayerSelection".
		Application.LoadLevel("PlayerSelection");
		Host.Frame();

		// The root stays inactive until every manager and reference is attached, so their startup
		// code finds the localization, account and colour components already present.
		GameObject root = Make("Menu");
		root.SetActive(false);
		menu = root.AddComponent<MenuManager>();
		root.AddComponent<MenuGlobals>().menuManagerAssigner = menu;
		menu.localizationManager = root.AddComponent<LocalizationManager>();
		root.AddComponent<LocalizationHashMaps>();
		menu.accountManager = root.AddComponent<AccountManager>();
		root.AddComponent<AirConsoleColorChanger>();
		root.AddComponent<ColorManager>().colorAssigners = palette;
		root.SetActive(true);

		// Boxes before the panel: a phone's B that closes the panel must not also empty its box.
		GameObject boxes = Make("Boxes");
		boxes.SetActive(false);
		selection = menu.playerSelectionManager_V2 = boxes.AddComponent<PlayerSelectionManager_V2>();
		// There are eight boxes, indexes 0 to 7. The join test fills all of them and expects
		// currentPlayerBox to reach 8, one past the last index.
		selection.playerBoxes = Enumerable.Range(0, 8).Select(i => Box(boxes, i)).ToArray();
		boxes.SetActive(true);
		GameObject panel = Make("Options");
		panel.SetActive(false);
		options = menu.playerSelectionOptions_Manager = Wire(panel.AddComponent<PlayerSelectionOptions_Manager>());
		// The team-0 AI count scroller is also the one selected when the panel opens.
		options.numTeam0AIScroller = options.initialScroller = Scroller("Team0AI", 10);
		options.numTeam1AIScroller = Scroller("Team1AI", 10);
		options.team0AIDifficultyScroller = Scroller("Team0Skill", 2);
		options.team1AIDifficultyScroller = Scroller("Team1Skill", 2);
		// The four scrollers are linked into a ring. When i = 3, Team1Skill's scrollerBelow
		// becomes ring[0] (Team0AI), and Team0AI's scrollerAbove becomes Team1Skill. Moving up
		// from the first scroller therefore wraps to the last, and moving down from the last wraps
		// to the first.
		PlayerSelectionOptions_Scroller[] ring = { options.numTeam0AIScroller, options.numTeam1AIScroller, options.team0AIDifficultyScroller, options.team1AIDifficultyScroller };
		for (int i = 0; i < 4; i++)
		{
			ring[i].scrollerBelow = ring[(i + 1) % 4];
			ring[(i + 1) % 4].scrollerAbove = ring[i];
		}
		menu.acGameSelectManager = panel.AddComponent<ACGameSelectManager>();
		// AIDifficultyManager reads both difficulty scrollers. The phone-request test later
		// expects skill_shooting and skill_goaltending to equal the two requested difficulties, {
		// 2, 0 }.
		panel.AddComponent<AIDifficultyManager>().teamScrollers = new[] { options.team0AIDifficultyScroller, options.team1AIDifficultyScroller };
		panel.SetActive(true);

		// One frame runs after activation so the boxes and panel have started before a test sends
		// any input.
		Host.Frame();
	}

	/// <summary>
	/// This returns the claimed box bound to a controller number, or null if there is none. The
	/// keyboard is controller 0, and phones use the ids that Connect returns; the first two phones
	/// are 1 and 2.
	/// </summary>
	PlayerBox_V2 BoxOf(int controller) => selection.playerBoxes.FirstOrDefault(b => b.boxActive && b.controllerNumber == controller);

	/// <summary>
	/// The message is delivered as if it came from device id, and two frames follow so the handler
	/// has acted before the caller asserts.
	/// </summary>
	static void Phone(int id, string json)
	{
		AirConsole.instance.Send(id, json);
		Host.RunFrames(2);
	}

	/// <summary>
	/// Sends State 0 and then State 1 for one button, each followed by two frames. In these tests,
	/// button 0 joins a box, 1 leaves a box or closes the panel, 2 cycles the team colour and 3
	/// opens the options panel.
	/// </summary>
	static void Tap(int id, int button)
	{
		Phone(id, "{\"Button\":" + button + ",\"State\":0}");
		Phone(id, "{\"Button\":" + button + ",\"State\":1}");
	}

	[Fact]
	public void PhonesAndTheKeyboardJoinTheFirstFreeBoxAndLeaveIt()
	{
		// Ann connects before Ben. After one frame, only the first box offers PRESSSTART.
		BuildPlayerSelection();
		int ann = AirConsole.instance.Connect("ANN");
		int ben = AirConsole.instance.Connect("BEN");
		Host.Frame();
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PRESSSTART, selection.playerBoxes[0].currentState);

		// Ben's press claims box 0 even though Ann connected first, so boxes go in the order of
		// pressing rather than connecting. The box is SIGNEDIN and shows BEN. The next box moves
		// to PRESSSTART and the one after it stays BLANK.
		Tap(ben, 0);
		PlayerBox_V2 box = selection.playerBoxes[0];
		Assert.Equal(PlayerBox_V2.PlayerBoxState.SIGNEDIN, box.currentState);
		Assert.Equal(2, box.controllerNumber);
		PlayerBox_AccountDisplay shown = box.boxObject_signedIn.GetComponent<PlayerBox_SignedIn>().accountDisplay;
		Assert.Equal("BEN", shown.accountName.text);
		Assert.Same(textures[box.playerAccount.symbol], shown.symbolIcon.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PRESSSTART, selection.playerBoxes[1].currentState);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.BLANK, selection.playerBoxes[2].currentState);

		// A second press of button 0 from a phone that already holds a box claims nothing, so box
		// 1 stays free.
		Tap(ben, 0);
		Assert.False(selection.playerBoxes[1].boxActive);

		// One account step on the keyboard picks ANN, and the keyboard takes box 1, the first free
		// one.
		PlayerBox_V2 keys = JoinKeyboard(1);
		Assert.Same(selection.playerBoxes[1], keys);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.SIGNEDIN, keys.currentState);
		Assert.Equal("ANN", keys.playerAccount.name);

		// Button 1 empties Ben's box and returns it to PRESSSTART. currentPlayerBox drops back to
		// 0, so the next joiner lands in that first free slot.
		Tap(ben, 1);
		Assert.False(box.boxActive);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PRESSSTART, box.currentState);
		Assert.Equal(0, selection.currentPlayerBox);

		// Ben rejoins and then disconnects. His box is freed, while the keyboard player's box
		// stays signed in.
		Tap(ben, 0);
		AirConsole.instance.Disconnect(ben);
		Host.RunFrames(2);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.SIGNEDIN, keys.currentState);
		Assert.False(box.boxActive);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PRESSSTART, box.currentState);

		// The keyboard holds one box, so seven are free, but eight phones press join (Ann plus
		// seven new ones). The extra joiner is refused, and controller 8 ends up with no box.
		int[] more = Enumerable.Range(0, 7).Select(i => AirConsole.instance.Connect("P" + i)).ToArray();
		Host.Frame();
		foreach (int id in more.Prepend(ann))
			Tap(id, 0);
		Assert.Equal(8, selection.currentPlayerBox);
		Assert.All(selection.playerBoxes, b => Assert.Equal(PlayerBox_V2.PlayerBoxState.SIGNEDIN, b.currentState));
		Assert.Null(BoxOf(8));
	}

	/// <summary>
	/// Space starts the keyboard join. Each HorizontalKeyboard nudge then moves one account on,
	/// followed by 20 frames before the next step, and a second Space confirms. The result is the
	/// keyboard's box, or null if the join failed.
	/// </summary>
	PlayerBox_V2 JoinKeyboard(int accountSteps)
	{
		Press(KeyCode.Space);
		for (int i = 0; i < accountSteps; i++)
		{
			Axis("HorizontalKeyboard", 1);
			Host.RunFrames(20);
		}
		Press(KeyCode.Space);
		return BoxOf(0);
	}

	/// <summary>
	/// The axis is held for one frame and then zeroed for one frame, giving a single nudge instead
	/// of a held direction.
	/// </summary>
	static void Axis(string name, float value)
	{
		HostInput.SetAxis(name, value);
		Host.Frame();
		HostInput.SetAxis(name, 0);
		Host.Frame();
	}

	/// <summary>
	/// Works like Tap but uses the "dPad" key. The optional frames run between State 0 and State 1;
	/// the team test uses 10.
	/// </summary>
	static void Dpad(int id, int direction, int frames = 0)
	{
		Phone(id, "{\"dPad\":" + direction + ",\"State\":0}");
		Host.RunFrames(frames);
		Phone(id, "{\"dPad\":" + direction + ",\"State\":1}");
	}

	/// <summary>
	/// Returns the most recent message recorded for that device.
	/// </summary>
	static object LastTo(int id) => AirConsole.instance.MessagesTo(id).Last();

	[Fact]
	public void PhoneAndKeyboardPlayersMoveBetweenNoTeamAndTheTwoTeamsUnderTheCap()
	{
		BuildPlayerSelection();
		int ann = AirConsole.instance.Connect("ANN");
		int ben = AirConsole.instance.Connect("BEN");
		Host.Frame();
		// A newly joined player has no team, which is currentTeam -1.
		Tap(ann, 0);
		PlayerBox_V2 annBox = BoxOf(1);
		Assert.Equal(-1, annBox.currentTeam);

		// Direction 0 moves Ann from no team to team 0, and the phone is told "color:1", which is
		// the team index plus one. Twenty frames later the box rests at y = 3.5.
		Dpad(ann, 0);
		Assert.Equal(0, annBox.currentTeam);
		Assert.Equal("color:1", LastTo(ann));
		Host.RunFrames(20);
		Assert.Equal(3.5f, annBox.transform.localPosition.y, 3);

		// From team 0, direction 1 goes back to no team ("color:0"). A second direction 1 goes on
		// to team 1, where the box settles at y = -3.5.
		Dpad(ann, 1, 10);
		Assert.Equal(-1, annBox.currentTeam);
		Assert.Equal("color:0", LastTo(ann));
		Dpad(ann, 1);
		Assert.Equal(1, annBox.currentTeam);
		Host.RunFrames(20);
		Assert.Equal(-3.5f, annBox.transform.localPosition.y, 3);

		// With both AI counts at 5, the keyboard player joins and moves to team 1. Team 1's AI
		// count drops from 5 to 4 and team 0 stays at 5, so the team a human joins gives up one AI
		// slot.
		options.numTeam0AIScroller.currentValue = 5;
		options.numTeam1AIScroller.currentValue = 5;
		// Two account steps pick BEN.
		PlayerBox_V2 keys = JoinKeyboard(2);
		Assert.Equal("BEN", keys.playerAccount.name);
		Axis("VerticalKeyboard", 1);
		Assert.Equal(1, keys.currentTeam);
		Assert.Equal(4, options.numTeam1AIScroller.currentValue);
		Assert.Equal(5, options.numTeam0AIScroller.currentValue);
	}

	[Fact]
	public void TeamColoursCycleSkippingTakenAndLockedColoursAndThePhonesAreTold()
	{
		// Unlocking color_toxic makes TOXIC reachable in the cycle tested below.
		BuildPlayerSelection("color_toxic");
		int ann = AirConsole.instance.Connect("ANN");
		int ben = AirConsole.instance.Connect("BEN");
		Host.Frame();
		Tap(ann, 0);
		Tap(ben, 0);
		// Button 2 from a player with no team leaves team1Color at RED.
		Tap(ben, 2);
		Assert.Equal(TeamColor.RED, ColorManager.team1Color);

		// Once Ann is on team 0 and Ben on team 1, Ben's button 2 sets team2Color to ORANGE. Ann's
		// last three messages report both team colours and then her own "color:1".
		Dpad(ann, 0);
		Dpad(ben, 1);
		Tap(ben, 2);
		Assert.Equal(TeamColor.RED, ColorManager.team1Color);
		Assert.Equal(TeamColor.ORANGE, ColorManager.team2Color);
		Assert.Equal(new object[] { "team1Color:1", "team2Color:2", "color:1" }, AirConsole.instance.MessagesTo(ann).Skip(AirConsole.instance.MessagesTo(ann).Count - 3));
		Assert.Equal("color:2", LastTo(ben));

		// Five taps from Ann take team 0's colour to BROWN. The next tap reaches TOXIC, which is
		// only allowed because of the unlock, and the one after that wraps around to BLUE.
		for (int i = 0; i < 5; i++)
			Tap(ann, 2);
		Assert.Equal(TeamColor.BROWN, ColorManager.team1Color);
		Tap(ann, 2);
		Assert.Equal(TeamColor.TOXIC, ColorManager.team1Color);
		Tap(ann, 2);
		Assert.Equal(TeamColor.BLUE, ColorManager.team1Color);
		Assert.Equal("color:0", LastTo(ann));

		// A third account, CAT, is picked with three keyboard steps. A vertical nudge of -1 and
		// the C key then cycle team1Color from BLUE to RED, and Ann is again told "team1Color:1".
		AirConsole.instance.Connect("CAT");
		PlayerBox_V2 keys = JoinKeyboard(3);
		Assert.Equal("CAT", keys.playerAccount.name);
		Axis("VerticalKeyboard", -1);
		Press(KeyCode.C);
		Assert.Equal(TeamColor.RED, ColorManager.team1Color);
		Assert.Equal("team1Color:1", AirConsole.instance.MessagesTo(ann)[AirConsole.instance.MessagesTo(ann).Count - 3]);
	}

	[Fact]
	public void TheOptionsPanelOpensOnStartSetsTheAIAndGoesToLevelSelection()
	{
		BuildPlayerSelection();
		int ann = AirConsole.instance.Connect("ANN");
		int ben = AirConsole.instance.Connect("BEN");
		Host.Frame();
		Tap(ann, 0);
		Tap(ben, 0);
		// Ann is on team 0 but Ben has no team, so her button 3 does not open the options panel.
		// Once Ben joins team 1, the background shows and the same button opens the panel.
		Dpad(ann, 0);
		Tap(ann, 3);
		Assert.False(options.optionsOpened);
		Dpad(ben, 1);
		Assert.True(options.backgroundObject.activeSelf);
		Tap(ann, 3);
		Assert.True(options.optionsOpened);

		// With the panel open, Space does not give the keyboard a box. Ann's direction 1 moves the
		// panel's selection to the team-1 AI scroller instead of changing her team.
		Press(KeyCode.Space);
		Dpad(ann, 1);
		Assert.Null(BoxOf(0));
		Assert.Equal(0, BoxOf(1).currentTeam);
		Assert.Same(options.numTeam1AIScroller, options.currentlySelectedScroller);
		// D raises team 1's AI count to 1. With team 0 set to 7, a second D is refused. W wraps up
		// to the team-0 scroller, where A lowers 7 to 6.
		Press(KeyCode.D);
		Assert.Equal(1, options.numTeam1AIScroller.currentValue);
		options.numTeam0AIScroller.currentValue = 7;
		Press(KeyCode.D);
		Assert.Equal(1, options.numTeam1AIScroller.currentValue);
		Press(KeyCode.W);
		Press(KeyCode.A);
		Assert.Equal(6, options.numTeam0AIScroller.currentValue);

		// Ben's button 1 closes the panel but leaves his box signed in, because the boxes were
		// built before the panel.
		Tap(ben, 1);
		Assert.False(options.optionsOpened);
		Assert.Equal(PlayerBox_V2.PlayerBoxState.SIGNEDIN, BoxOf(2).currentState);
		// Two presses of Return in the first half second do not leave the screen. After 0.5 s a
		// third Return loads GameSelection.
		Press(KeyCode.Return);
		Press(KeyCode.Return);
		Assert.DoesNotContain("GameSelection", scenes);
		Host.RunSeconds(0.5f);
		Press(KeyCode.Return);
		Assert.Equal(new[] { "PlayerSelection", "GameSelection" }, scenes);
		// The roster has nine entries: Ann on team 0 and Ben on team 1, followed by six team-0 AIs
		// and one team-1 AI. This matches the counts of 6 and 1 set above, and all nine names
		// differ.
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0, 0, 0, 1 }, PlayerSelectionManager_V2.players.Select(p => p.team));
		Assert.Equal(9, PlayerSelectionManager_V2.players.Select(p => p.account.name).Distinct().Count());
	}

	[Fact]
	public void APhoneMatchRequestBuildsTheRosterAndLoadsTheArenaOnceAllAreReady()
	{
		BuildPlayerSelection();
		int ann = AirConsole.instance.Connect("ANN");
		int ben = AirConsole.instance.Connect("BEN");
		Host.Frame();
		// A phone that has just connected is last sent "team".
		Assert.Equal("team", LastTo(ann));
		Tap(ann, 0);
		Tap(ben, 0);
		Dpad(ann, 0);
		const string request = "{\"selectedLevel\":3,\"matchType\":1,\"matchValue\":3,\"teamOneAIDifficulty\":2,\"teamTwoAIDifficulty\":0,\"teamOneAICount\":0,\"teamTwoAICount\":-1}";
		// The request is ignored while Ben has no team: no match is created and no arena loads.
		Phone(ann, request);
		Assert.False(ACGameSelectManager.matchCreated);
		Assert.DoesNotContain("Arena3D", scenes);

		// Ben joins team 0, and CAT joins from the keyboard and moves to team 1.
		Dpad(ben, 0);
		AirConsole.instance.Connect("CAT");
		PlayerBox_V2 keys = JoinKeyboard(3);
		Axis("VerticalKeyboard", 1);
		Host.Frame();
		// Ben's request is handled as soon as it is sent. Ann's version has ":3," changed to ":5,"
		// (affecting selectedLevel and matchValue), but the asserted settings match Ben's, so
		// Ann's later request does not override the first.
		AirConsole.instance.Send(ben, request);
		AirConsole.instance.Send(ann, request.Replace(":3,", ":5,"));
		// matchType 1 gives TIMED, and matchValue 3 gives a game length of 180. Team one's
		// difficulty is 2, as requested.
		Assert.Equal(GameModeManager.GameMode.TIMED, GameModeManager.gameMode);
		Assert.Equal(180f, GameTimerManager.gameLength);
		Assert.Equal("0007_Padlock", ArenaManager.arenaName);
		Assert.Equal(2, InputSurrogate.Instance.matchSettings.teamOneAIDifficulty);
		// The roster is ANN and BEN on team 0, CAT on team 1, and one AI on team 1. Their joystick
		// numbers are 1, 2, 0 and -1. The AI gets BLUE and an upper-case name.
		Assert.Equal(new[] { 0, 0, 1, 1 }, PlayerSelectionManager_V2.players.Select(p => p.team));
		Assert.Equal(new[] { "ANN", "BEN", "CAT", "" }, PlayerSelectionManager_V2.players.Select(p => p.AI ? "" : p.account.name));
		Assert.Equal(new[] { 1, 2, 0, -1 }, PlayerSelectionManager_V2.players.Select(p => p.joystickNum));
		Assert.Equal(TeamColor.BLUE, PlayerSelectionManager_V2.players[3].teamColor);
		Assert.Equal(PlayerSelectionManager_V2.players[3].account.name.ToUpper(), PlayerSelectionManager_V2.players[3].account.name);
		// The arena loads only after the next frame, not at the moment of the send.
		Host.Frame();
		Assert.Equal(new[] { "PlayerSelection", "Arena3D" }, scenes);
		Assert.Equal(new[] { 2, 0 }, AIDifficultyManager.skill_shooting);
		Assert.Equal(new[] { 2, 0 }, AIDifficultyManager.skill_goaltending);
	}

	[Fact]
	public void ComingBackRestoresTheBoxesTeamsAndAICountsAndAMatchStartsOnceAgain()
	{
		BuildPlayerSelection();
		int ann = AirConsole.instance.Connect("ANN");
		int ben = AirConsole.instance.Connect("BEN");
		Host.Frame();
		Tap(ben, 0);
		Tap(ann, 0);
		// Ben is on team 1 and Ann on team 0. The request asks for a random level, score mode, 4
		// goals and AI counts of 2 and 1, so the roster holds 2 humans and 3 AIs, for a total of
		// 5.
		Dpad(ben, 1);
		Dpad(ann, 0);
		const string request = "{\"selectedLevel\":-1,\"matchType\":0,\"matchValue\":4,\"teamOneAIDifficulty\":1,\"teamTwoAIDifficulty\":1,\"teamOneAICount\":2,\"teamTwoAICount\":1}";
		Phone(ann, request);
		Assert.Equal(GameModeManager.GameMode.SCORE, GameModeManager.gameMode);
		Assert.Equal(4, NumGoalsToWinManager.numGoalsToWin);
		// A random level still resolves to a concrete name taken from InputSurrogate's arena list.
		Assert.Contains(ArenaManager.arenaName, InputSurrogate.Instance.arenaNames);
		Assert.Equal(5, PlayerSelectionManager_V2.players.Count);

		// Marking the last scene as MatchOver makes re-entry restore the previous selection
		// instead of starting fresh.
		ProfileManager.Instance.lastScene = "MatchOver";
		EnterPlayerSelection();
		// The boxes come back in join order (BEN, then ANN) with their teams. The AI scrollers
		// show 2 and 1, and Ann is re-sent "color:1".
		Assert.Equal(new[] { "BEN", "ANN" }, selection.playerBoxes.Take(2).Select(b => b.playerAccount.name));
		Assert.Equal(new[] { 1, 0 }, selection.playerBoxes.Take(2).Select(b => b.currentTeam));
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PRESSSTART, selection.playerBoxes[2].currentState);
		Assert.Equal(2, options.numTeam0AIScroller.currentValue);
		Assert.Equal(1, options.numTeam1AIScroller.currentValue);
		Assert.Equal("color:1", LastTo(ann));
		Host.Frame();
		// In this request, "-1" appears only in selectedLevel, so the replacement asks for level
		// 2. A second match is expected to start and load another arena.
		Phone(ben, request.Replace("-1", "2"));
		Assert.Equal("0006_Barbell", ArenaManager.arenaName);
		Assert.Equal(new[] { "PlayerSelection", "Arena3D", "PlayerSelection", "Arena3D" }, scenes);
	}

	[Fact]
	public void TheBackgroundIsSplitBetweenTheTwoTeamColours()
	{
		// Colours are marked as already assigned, with GREEN and GOLD preset, so the overlay
		// paints these two colours.
		ColorManager.colorsAssigned = true;
		ColorManager.team1Color = TeamColor.GREEN;
		ColorManager.team2Color = TeamColor.GOLD;
		GameObject go = Make("Background");
		// The object stays inactive until the camera, overlay and GUI camera are attached.
		go.SetActive(false);
		go.AddComponent<ColorManager>().colorAssigners = palette;
		go.AddComponent<Camera>();
		go.AddComponent<ScreenOverlay>();
		go.AddComponent<PlayerSelectionCameraOverlay>().guiCamera = Make("GUICamera").AddComponent<Camera>();
		go.SetActive(true);
		Host.Frame();

		// Rows 0 to 45 are GOLD (team 2) and rows 81 to 127 are GREEN (team 1). Rows 46 and 80 are
		// white borders, and row 64 is a grey-white blend at 0.333. The camera's orthographic size
		// ends near 7.
		Texture2D split = go.GetComponent<ScreenOverlay>().texture;
		Assert.Equal(palette[(int)TeamColor.GOLD], split.GetPixel(0, 0));
		Assert.Equal(palette[(int)TeamColor.GOLD], split.GetPixel(1, 45));
		Assert.Equal(Color.white, split.GetPixel(0, 46));
		Assert.Equal(Color.Lerp(Color.grey, Color.white, 0.333f), split.GetPixel(1, 64));
		Assert.Equal(Color.white, split.GetPixel(0, 80));
		Assert.Equal(palette[(int)TeamColor.GREEN], split.GetPixel(1, 81));
		Assert.Equal(palette[(int)TeamColor.GREEN], split.GetPixel(0, 127));
		Assert.Equal(7f, go.GetComponent<Camera>().orthographicSize, 1);
	}

	/// <summary>
	/// Each extra part is added and wired before the field itself. Each argument names the message
	/// sent for button A or for a direction of axis 1, and an empty string sends nothing.
	/// </summary>
	static MenuControllerNavigationField Field(GameObject grid, string name, string a, string left, string right, string up, string down, params System.Type[] parts)
	{
		GameObject go = Make(name, grid);
		foreach (System.Type part in parts)
			Wire(go.AddComponent(part));
		MenuControllerNavigationField field = Wire(go.AddComponent<MenuControllerNavigationField>());
		field.button_a = a;
		field.axis1_left = left;
		field.axis1_right = right;
		field.axis1_up = up;
		field.axis1_down = down;
		return field;
	}

	[Fact]
	public void TheGridSetupSendsTheFieldsNamedMessagesWithinTheirLimits()
	{
		// The grid test runs on GameSelection. A phone is used in D-pad mode, with score mode, a
		// length of 300, and RED against ORANGE.
		Boot.CreatePersistentObjects();
		Make("AccountManager").AddComponent<AccountManager>();
		Application.LoadLevel("GameSelection");
		Host.Frame();
		InputSurrogate.Instance.currentControlMode = ControlMode.Dpad;
		GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
		GameTimerManager.gameLength = 300;
		ColorManager.team1Color = TeamColor.RED;
		ColorManager.team2Color = TeamColor.ORANGE;
		int phone = AirConsole.instance.Connect("ANN");

		// The grid stays inactive while the fields, their links and the first selection are wired.
		// Mode, goals, time and start form the left column, and the AI field sits to the right of
		// mode.
		GameObject grid = Make("Grid");
		grid.SetActive(false);
		menu = grid.AddComponent<MenuManager>();
		grid.AddComponent<MenuGlobals>().menuManagerAssigner = menu;
		menu.localizationManager = grid.AddComponent<LocalizationManager>();
		grid.AddComponent<MenuControllers>();
		MenuControllerNavigation navigation = menu.controllerNavigation = Wire(grid.AddComponent<MenuControllerNavigation>());
		MenuControllerNavigationField mode = Field(grid, "Mode", "ChangeGameMode", "", "SelectRight", "", "SelectDown", typeof(GameModeManager));
		MenuControllerNavigationField goals = Field(grid, "Goals", "", "FewerGoals", "MoreGoals", "SelectUp", "SelectDown", typeof(NumGoalsToWinManager));
		MenuControllerNavigationField time = Field(grid, "Time", "", "LessTime", "MoreTime", "SelectUp", "SelectDown", typeof(GameTimerManager));
		MenuControllerNavigationField start = Field(grid, "Start", "PressButton", "", "", "SelectUp", "", typeof(LoadLevelButton));
		MenuControllerNavigationField ai = Field(grid, "AI", "", "SelectLeft", "", "AddAI", "RemoveAI", typeof(MenuTeam), typeof(MenuAIBox));
		MenuTeam other = Wire(Make("OtherTeam", grid).AddComponent<MenuTeam>());
		other.teamNumber = 1;
		ai.button_x = "CycleTeamColors";
		ai.GetComponent<MenuTeam>().otherTeam = other;
		ai.GetComponent<MenuAIBox>().menuTeam = ai.GetComponent<MenuTeam>();
		GameModeManager modes = mode.GetComponent<GameModeManager>();
		modes.gameModeSelectionField = mode;
		modes.startButtonField = start;
		modes.scoreField = goals.gameObject;
		modes.lengthField = time.gameObject;
		mode.connectedRight = ai;
		ai.connectedLeft = mode;
		goals.connectedUp = time.connectedUp = mode;
		goals.connectedDown = time.connectedDown = start;
		start.GetComponent<LoadLevelButton>().sceneName = "Arena3D";
		navigation.selectedField = mode;
		grid.SetActive(true);
		Host.Frame();
		// Score mode starts with the time field hidden.
		Assert.False(time.gameObject.activeSelf);

		// Space on the mode field switches to TIMED. S then selects the time field, which is now
		// visible.
		Press(KeyCode.Space);
		Assert.Equal(GameModeManager.GameMode.TIMED, GameModeManager.gameMode);
		Assert.Equal("Timed", modes.gameModeText.text);
		Press(KeyCode.S);
		Assert.Same(time, navigation.selectedField);
		// Five presses of A take 300 down to 60 and stop there. One D then shows "2:00".
		for (int i = 0; i < 5; i++)
			Press(KeyCode.A);
		Assert.Equal(60f, GameTimerManager.gameLength);
		Press(KeyCode.D);
		Assert.Equal("2:00", time.GetComponent<GameTimerManager>().gameLengthText.text);

		// Return on the mode field switches back to score, showing goals and hiding time again.
		Press(KeyCode.W);
		Press(KeyCode.Return);
		Assert.True(goals.gameObject.activeSelf);
		Assert.False(time.gameObject.activeSelf);
		Press(KeyCode.S);
		// Twelve presses of LeftArrow bring the goal count to 1 and no lower. One RightArrow then
		// shows "2".
		for (int i = 0; i < 12; i++)
			Press(KeyCode.LeftArrow);
		Assert.Equal(1, NumGoalsToWinManager.numGoalsToWin);
		Press(KeyCode.RightArrow);
		Assert.Equal("2", goals.GetComponent<NumGoalsToWinManager>().numGoalsToWinText.text);

		Press(KeyCode.UpArrow);
		Press(KeyCode.RightArrow);
		Assert.Same(ai, navigation.selectedField);
		// Eleven phone presses of direction 0 stop at "10", and direction 1 lowers it to "9". The
		// phone's button 2 sends CycleTeamColors, changing team 1 from RED to GREEN.
		for (int i = 0; i < 11; i++)
			Dpad(phone, 0);
		Assert.Equal("10", ai.GetComponent<MenuAIBox>().numAIsText.text);
		Dpad(phone, 1);
		Assert.Equal("9", ai.GetComponent<MenuAIBox>().numAIsText.text);
		Tap(phone, 2);
		Assert.Equal(TeamColor.GREEN, ColorManager.team1Color);

		// Direction 2 returns to the mode field. Two presses of S then pass goals to reach start,
		// and Space there loads Arena3D.
		Dpad(phone, 2);
		Press(KeyCode.S);
		Press(KeyCode.S);
		Assert.Same(start, navigation.selectedField);
		Press(KeyCode.Space);
		Assert.Equal(new[] { "GameSelection", "Arena3D" }, scenes);

		// A grid that starts with no field selected still enables a controller an earlier grid disabled.
		navigation.DisableNavigation(1);
		Make("NextGrid").AddComponent<MenuControllerNavigation>();
		Host.Frame();
		Assert.True(MenuControllers.axisMotions[1].controlEnabled);
	}

	/// <summary>
	/// Each row links up and down to itself, so a one-row page keeps its selection. connectedMenu
	/// is the page the row leads to, or null.
	/// </summary>
	static ListElement Row(GameObject parent, string name, MenuList next)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextMesh>().text = name;
		ListElement row = go.AddComponent<ListElement>();
		row.connectedMenu = next;
		row.connectedUp = row.connectedDown = row;
		return row;
	}

	/// <summary>
	/// The page is returned inactive, with the extra parts added but not wired.
	/// </summary>
	static MenuList Page(string name, params System.Type[] parts)
	{
		GameObject go = Make(name);
		go.SetActive(false);
		foreach (System.Type part in parts)
			go.AddComponent(part);
		return go.AddComponent<MenuList>();
	}

	/// <summary>
	/// Each dummy stays inactive until it is selected, and it uses one tag for both its name and
	/// description.
	/// </summary>
	static GameObject Dummy(GameObject parent, string name, string level, string category, string tag)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		ArenaDummy dummy = go.AddComponent<ArenaDummy>();
		dummy.levelName = level;
		dummy.categoryName = category;
		dummy.name_localizationTag = dummy.description_localizationTag = tag;
		dummy.difficulty = 2;
		return go;
	}

	/// <summary>
	/// Builds a 4 by 4 arena of empty white tiles; for example, i = 5 fills [1,1]. The count is set
	/// to index + 1, so saves must go in index order: saving 0 and then 1 leaves 2.
	/// </summary>
	static void SaveArena(int index, string name, bool published)
	{
		CustomArena arena = new CustomArena(4, index) { arenaName = name, arenaTagline = name + " tagline", published = published };
		for (int i = 0; i < 16; i++)
			arena.tileArray[i / 4, i % 4] = new ArenaTile(ArenaTile.TileType.EMPTY, ArenaTile.TileColor.WHITE, 0);
		DataManager.Instance.SetString("CustomLevel" + index, arena.GenerateString());
		DataManager.Instance.SetString("NumCustomLevels", (index + 1).ToString());
	}

	[Fact]
	public void TheLegacyLevelListPicksArenaModeAndLengthAndWarnsOfAIOnACustomArena()
	{
		// Two preset players are used. After the warning is confirmed at the end, only the non-AI
		// one remains.
		PlayerSelectionManager_V2.players = new System.Collections.Generic.List<PlayerData> { new PlayerData(false, 0, 1, 0), new PlayerData(true, 0, -1, 1) };
		LocalizationManager.language = "English";
		Boot.CreatePersistentObjects();
		Application.LoadLevel("GameSelection");
		Host.Frame();
		// Moat is published and Draft is not, and only Moat appears in the list.
		SaveArena(0, "Moat", true);
		SaveArena(1, "Draft", false);

		GameObject root = Make("Menu");
		root.SetActive(false);
		menu = Wire(root.AddComponent<MenuManager>());
		root.AddComponent<MenuGlobals>().menuManagerAssigner = menu;
		menu.localizationManager = root.AddComponent<LocalizationManager>();
		root.AddComponent<LocalizationHashMaps>();
		root.AddComponent<MenuControllers>();
		menu.textMeshWidth = root.AddComponent<TextMeshWidth>();
		menu.customArenaSaveLoad = root.AddComponent<ArenaCreatorSaveLoad>();
		menu.guiColorChanger = root.AddComponent<GUIColorChanger>();
		menu.guiColorChanger.objects = new GameObject[0];
		menu.arenaDummyCamera.AddComponent<Camera>();
		for (int i = 0; i < 3; i++)
			Part(menu.difficultyText.gameObject, "Star");
		menu.noAIWarning = Wire(Make("NoAIWarning", root).AddComponent<NoAIWarning>());
		MenuNavigator navigator = menu.menuNavigator = Wire(Make("Navigator", root).AddComponent<MenuNavigator>());
		navigator.navigationActive = true;
		root.SetActive(true);

		MenuList start = Page("Start");
		MenuLoadSceneAsync loader = start.gameObject.AddComponent<MenuLoadSceneAsync>();
		loader.sceneName = "Arena3D";
		loader.delay = 0.5f;
		start.defaultElement = Row(start.gameObject, "Go", null);
		MenuList goals = Page("Goals"), length = Page("Length"), modes = Page("Modes");
		GoalsToWinSelector five = (goals.defaultElement = Row(goals.gameObject, "5", start)).gameObject.AddComponent<GoalsToWinSelector>();
		five.numGoalsToWin = 5;
		five.thisMenu = goals;
		MatchTimeSelector three = (length.defaultElement = Row(length.gameObject, "3:00", start)).gameObject.AddComponent<MatchTimeSelector>();
		three.gameLengthInMinutes = 3;
		three.thisMenu = length;
		ListElement score = modes.defaultElement = Row(modes.gameObject, "Score", goals), timed = Row(modes.gameObject, "Timed", length);
		score.connectedUp = score.connectedDown = timed;
		timed.connectedUp = timed.connectedDown = score;
		score.gameObject.AddComponent<GameModeSelector>().gameMode = GameModeManager.GameMode.SCORE;
		timed.gameObject.AddComponent<GameModeSelector>().gameMode = GameModeManager.GameMode.TIMED;

		GameObject dummies = Make("Dummies");
		dummies.SetActive(false);
		ArenaDummyManager manager = menu.arenaDummyManager = Wire(dummies.AddComponent<ArenaDummyManager>());
		manager.arenas.Add(Dummy(dummies, "0000_Random", "Random", "Arena", "lvl_random"));
		manager.arenas.Add(Dummy(dummies, "0001_Boring", "Boring", "Classic", "lvl_boring"));
		manager.arenas.Add(Dummy(dummies, "0013_Super Footy", "Super Footy", "Funhouse", "lvl_superFooty"));
		manager.arenas.Add(Dummy(dummies, "0002_Turn Around", "Turn Around", "Classic", "lvl_turnAround"));
		manager.customLevelArenaDummy = Dummy(dummies, "0000_Custom", "", "", "");
		GameObject spawner = Make("CustomArena", dummies);
		spawner.AddComponent<MeshRenderer>();
		spawner.AddComponent<MeshFilter>();
		manager.customArenaSpawner = Wire(spawner.AddComponent<CustomArenaSpawner>());
		manager.customArenaSpawner.tileColors = palette;
		manager.customArenaSpawner.elements = new System.Collections.Generic.List<GameObject>();
		manager.customArenaSpawner.meshBuilder = spawner.AddComponent<MeshBuilder>();
		dummies.SetActive(true);

		// The list is built under the active Levels page, and half a second is allowed for it to
		// fill.
		MenuList levels = navigator.selectedMenu = Page("Levels");
		levels.gameObject.SetActive(true);
		GameObject rowPrefab = Host.CreatePrefab("Level");
		rowPrefab.AddComponent<MeshRenderer>();
		rowPrefab.AddComponent<TextMesh>();
		rowPrefab.AddComponent<ListElement>();
		rowPrefab.AddComponent<LevelListElement>();
		GameObject titlePrefab = Host.CreatePrefab("Category");
		titlePrefab.AddComponent<TextMesh>();
		Make("Underline", titlePrefab);
		LevelList list = menu.levelList = Wire(Make("List", levels.gameObject).AddComponent<LevelList>());
		list.levelListPrefab = rowPrefab;
		list.levelCategoryTitlePrefab = titlePrefab;
		list.textMeshWidth = menu.textMeshWidth;
		list.gameModeSelectionMenu = modes;
		Host.RunSeconds(0.5f);

		TextMesh[] shown = list.GetComponentsInChildren<TextMesh>().Where(t => t.transform.parent == list.transform).ToArray();
		// Rows are grouped under category titles in order of first appearance. Turn Around was
		// added after Super Footy but is listed under Classic, ahead of Funhouse. The published
		// custom arena follows the Custom title.
		Assert.Equal(new[] { "Arena", "Random", "Classic", "Boring", "Turn Around", "Funhouse", "Super Footy", "Custom", "Moat" }, shown.OrderByDescending(t => t.transform.localPosition.y).Select(t => t.text));
		// The first row is Random: its graphics show, and the chosen name starts with "000".
		Assert.True(list.randomGraphics.activeSelf);
		Assert.StartsWith("000", ArenaManager.arenaName);

		// S selects Boring. Its dummy is shown, Random's is hidden, and no AI notice appears.
		Press(KeyCode.S);
		Assert.Equal("0001_Boring", ArenaManager.arenaName);
		Assert.Equal("Boring", menu.taglineText.text);
		Assert.True(manager.arenas[1].activeSelf);
		Assert.False(manager.arenas[0].activeSelf);
		Assert.False(list.randomGraphics.activeSelf);
		Assert.False(menu.aiNotification.activeSelf);

		// Two presses of W from Boring go through Random and wrap to Moat. This selects the custom
		// dummy, loads Moat's arena and tagline, and shows the AI notice.
		Press(KeyCode.W);
		Press(KeyCode.W);
		Assert.Equal("0000_Custom", ArenaManager.arenaName);
		Assert.Equal("Moat tagline", menu.taglineText.text);
		Assert.Equal("Moat", ArenaCreatorManager.currentArena.arenaName);
		Assert.True(menu.aiNotification.activeSelf);

		// Space opens the modes page and S moves to Timed. Space on Timed opens the length page,
		// which sets 180 seconds for its "3:00" row.
		Press(KeyCode.Space);
		Press(KeyCode.S);
		Assert.Equal(GameModeManager.GameMode.TIMED, GameModeManager.gameMode);
		Press(KeyCode.Space);
		Assert.Equal(180f, GameTimerManager.gameLength);
		// Choosing a length on a custom arena with an AI player opens the warning. Escape closes
		// it, keeps the length page selected, and nothing loads within a second.
		Press(KeyCode.Space);
		Host.Frame();
		Assert.True(menu.noAIWarning.open);
		Press(KeyCode.Escape);
		Assert.False(menu.noAIWarning.open);
		Assert.Same(length, navigator.selectedMenu);
		Host.RunSeconds(1f);
		Assert.DoesNotContain("Arena3D", scenes);

		// Confirming the warning with a second Space loads Arena3D after the 0.5 s delay, and the
		// AI entry is dropped from the roster.
		Press(KeyCode.Space);
		Host.Frame();
		Assert.True(menu.noAIWarning.open);
		Press(KeyCode.Space);
		Host.RunSeconds(0.6f);
		Assert.Equal(new[] { "GameSelection", "Arena3D" }, scenes);
		Assert.False(Assert.Single(PlayerSelectionManager_V2.players).AI);
	}
}
