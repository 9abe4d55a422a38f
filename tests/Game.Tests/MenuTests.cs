using NDream.AirConsole;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class MenuTests : EngineTest
{
	MenuManager hub;
	MenuNavigator nav;
	StartScreen start;
	UserProfileDisplay display;
	LoadingDataScreen loading;
	HelpMenu help;
	MenuList languages, main, options, quit, howTo;
	ListElement english, playMatch, optionsRow, profilesRow, helpRow, quitRow, yes, no;

	public MenuTests()
	{
		// Static flags outlive each test instance, so they go back to title-screen defaults before
		// Boot builds the persistent objects.
		StartScreen.firstTime = true;
		StartScreen.pressable = true;
		DLS_Code.hatDanceUnlocked = false;
		ProfileManager.playingWithoutSaving = false;
		LocalizationManager.language = null;
		Boot.CreatePersistentObjects();
	}

	static AnimationCurve Curve() => new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

	static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Host.Frame();
	}

	static void Tap(int phone, int button)
	{
		// Press (State 0), then release (State 1), with two frames so both are handled.
		AirConsole.instance.Send(phone, "{\"Button\":" + button + ",\"State\":0}");
		AirConsole.instance.Send(phone, "{\"Button\":" + button + ",\"State\":1}");
		Host.RunFrames(2);
	}

	// Hub of a menu scene: MenuManager with its globals, text tables and controller slots.
	GameObject Hub(GameObject root)
	{
		GameObject hubObject = Make("MenuManager", root);
		hub = hubObject.AddComponent<MenuManager>();
		hub.lightGreyColor = new Color(0.9f, 0.9f, 0.9f);
		hub.darkGreyColor = new Color(0.3f, 0.3f, 0.3f);
		hubObject.AddComponent<MenuGlobals>().menuManagerAssigner = hub;
		hub.localizationManager = hubObject.AddComponent<LocalizationManager>();
		hubObject.AddComponent<LocalizationHashMaps>();
		hubObject.AddComponent<MenuControllers>();
		hubObject.AddComponent<AccountManager>();
		return hubObject;
	}

	MenuList List(string name, MenuList previous, bool active = false)
	{
		MenuList list = Add<MenuList>(name, nav.GUISlider);
		list.previousMenu = previous;
		// Only Main and Languages start active; sub-menus appear when opened.
		list.gameObject.SetActive(active);
		return list;
	}

	static ListElement[] Rows(MenuList list, params string[] names)
	{
		ListElement[] rows = new ListElement[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			rows[i] = Add<ListElement>(names[i], list.gameObject);
			rows[i].gameObject.AddComponent<TextMesh>().text = names[i];
		}
		for (int i = 0; i < rows.Length; i++)
		{
			// Links wrap at both ends. With five rows, row 0's up is (0 + 5 - 1) % 5 = 4 and row
			// 4's down is (4 + 1) % 5 = 0, so W from Play Match reaches Quit and a second W
			// reaches How to Play.
			rows[i].connectedDown = rows[(i + 1) % rows.Length];
			rows[i].connectedUp = rows[(i + rows.Length - 1) % rows.Length];
		}
		list.defaultElement = rows[0];
		return rows;
	}

	// MainMenu as the scene holds it: title screen, language list, main menu with its sub-menus,
	// How to Play panel, profile display, "not signed in" notice and the load-retry prompt.
	void BuildMainMenu()
	{
		Load("MainMenu");
		GameObject root = Make("Scene");
		// Root stays inactive while every reference is wired. Awake and OnEnable of its components
		// run only when it goes active at the end.
		root.SetActive(false);
		Hub(root);
		start = Add<StartScreen>("StartScreen", root);
		nav = Add<MenuNavigator>("Navigator", root);
		hub.menuNavigator = nav;
		nav.selectionLine = Make("SelectionLine", root);
		nav.GUISlider = Make("GUISlider", root);
		nav.bButtonGraphic = Make("BButton", root);
		nav.bButtonGraphic.SetActive(false);
		nav.nextMenuSound = Add<AudioSource>("NextSound", root);
		nav.prevMenuSound = Add<AudioSource>("PrevSound", root);
		nav.scrollSound = Add<AudioSource>("ScrollSound", root);
		nav.heldUntilStart = true;

		main = List("Main", null, true);
		languages = List("Languages", null, true);
		options = List("Options", main);
		MenuList profiles = List("Profiles", main);
		MenuList play = List("PlayMatch", main);
		play.gameObject.AddComponent<PlayMatchButton>();
		howTo = List("HowToPlay", main);
		quit = List("Quit", main);
		ListElement[] rows = Rows(main, "Play Match", "Options", "Profiles", "How to Play", "Quit");
		playMatch = rows[0];
		optionsRow = rows[1];
		profilesRow = rows[2];
		helpRow = rows[3];
		quitRow = rows[4];
		(playMatch.connectedMenu, optionsRow.connectedMenu, profilesRow.connectedMenu, helpRow.connectedMenu, quitRow.connectedMenu) = (play, options, profiles, howTo, quit);
		english = Rows(languages, "English", "Français")[0];
		// Both language rows lead to the main menu.
		english.connectedMenu = english.connectedDown.connectedMenu = main;
		Rows(options, "Music", "Effects", "Rumble");
		Rows(profiles, "Ann", "New");
		Rows(play, "Go");
		Rows(howTo, "Help");
		rows = Rows(quit, "Yes", "No");
		(yes, no) = (rows[0], rows[1]);
		yes.gameObject.AddComponent<QuitButton>();
		nav.mainMenu = main;
		nav.optionsMenu = options;
		nav.profilesMenu = profiles;
		nav.selectedMenu = languages;

		help = Add<HelpMenu>("Help", root);
		help.navigator = nav;
		help.positionCurve = Curve();
		help.titleText = Add<TextMesh>("HelpTitle", help.gameObject);
		help.captionText = Add<TextMesh>("HelpCaption", help.gameObject);
		help.slideshowImage = Add<MeshRenderer>("Slideshow", help.gameObject);
		help.leftArrow = Add<PlayerBox_ScrollArrow>("LeftArrow", help.gameObject);
		help.rightArrow = Add<PlayerBox_ScrollArrow>("RightArrow", help.gameObject);
		help.keyboardControls = Make("KeyboardControls", help.gameObject);
		help.controllerControls = Make("ControllerControls", help.gameObject);
		string[] topics = { "objective", "shooting", "checking" };
		help.helpItems = new HelpTopic[topics.Length];
		// Each topic gives two text keys, e.g. "how_objectiveTitle", which shows as "Objective".
		for (int i = 0; i < topics.Length; i++)
			help.helpItems[i] = new HelpTopic
			{
				title = "how_" + topics[i] + "Title",
				caption = "how_" + topics[i] + "Caption",
				slideshow = new HelpSlideshow { images = new[] { new Texture2D(4, 4), new Texture2D(4, 4) }, framesPerSecond = 2 }
			};
		howTo.gameObject.AddComponent<LoadHowToPlay>().helpMenu = help;

		display = Add<UserProfileDisplay>("ProfileDisplay", root);
		display.gamerTagText = Add<TextMesh>("GamerTag", display.gameObject);
		display.gamerPicCanvas = Make("GamerPic", display.gameObject);
		display.startScreen = start;
		hub.userProfileDisplay = display;
		hub.notSignedIn = Add<NotSignedIn>("NotSignedIn", root);
		hub.notSignedIn.gameObject.SetActive(false);
		loading = Add<LoadingDataScreen>("LoadingData", root);
		loading.loadingObject = Make("LoadingView", loading.gameObject).transform;
		Make("LoadingText", loading.loadingObject.gameObject);
		loading.menuObject = Make("PromptView", loading.gameObject).transform;
		Make("Retry", loading.menuObject.gameObject).SetActive(false);
		Make("Continue", loading.menuObject.gameObject).SetActive(false);
		loading.gameObject.SetActive(false);

		start.startMenu = Make("StartMenu", root);
		start.localizationMenu = languages.gameObject;
		start.englishButton = english.gameObject;
		start.playerSupportText = Add<TextMesh>("PlayerSupport", root).gameObject;
		Add<MeshRenderer>("ControllerIcon", start.playerSupportText);
		start.uiGraphics = Make("UIGraphics", root);
		start.title = Make("Title", root);
		start.mainMenu = main.gameObject;
		start.playMatchButton = playMatch.gameObject;
		start.spindicator = Add<spin>("Spindicator", root).gameObject;
		start.loadingDataScreen = loading.gameObject;
		start.navigator = nav;
		start.userDisplay = display;
		start.fadeCurve = Curve();
		start.controls = Make("Controls", root);
		start.controls.SetActive(false);
		root.SetActive(true);
		Host.Frame();
	}

	static void Wait(float seconds) => Host.RunSeconds(seconds);

	[Fact]
	public void ControllerNoticeMovesOnAfterFourSecondsOrAPressAndTheLanguageSceneLoadsTheMenu()
	{
		ControllerScreen notice = null;
		void Notice()
		{
			Load("ControllerScreen");
			notice = Add<ControllerScreen>("ControllerScreen", null);
			notice.fadeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
			notice.fadeObjects = new[] { Add<MeshRenderer>("Controller", null).gameObject };
			notice.fadeTexts = new[] { Add<TextMesh>("PressA", null) };
			Add<AccountManager>("AccountManager", null);
			Host.Frame();
		}
		Notice();
		Wait(2f);
		// The curve peaks at its middle keyframe, so 2 s into the 4 s notice the text is fully
		// opaque.
		Assert.Equal(1f, notice.fadeTexts[0].color.a, 2);
		Wait(1.9f);
		// The notice moves on between 3.9 s and 4.1 s.
		Assert.Equal("ControllerScreen", Application.loadedLevelName);
		Wait(0.2f);
		Assert.Equal("LocalizationSelection", Application.loadedLevelName);
		Add<ChooseLocalizationButton>("English", null);
		Wait(0.4f);
		Assert.Equal("LoadMainMenu", Application.loadedLevelName);

		Notice();
		Press(KeyCode.Escape);
		Assert.Equal("LocalizationSelection", Application.loadedLevelName);
		Notice();
		int phone = AirConsole.instance.Connect("Ann");
		Tap(phone, 0);
		Assert.Equal("LocalizationSelection", Application.loadedLevelName);
	}

	[Fact]
	public void FirstPressOnTheTitleOpensTheLanguageList()
	{
		BuildMainMenu();
		// The spinner's global speed turns it about the world's z axis, whatever its own tilt.
		start.spindicator.transform.rotation = Quaternion.Euler(30, 0, 0);
		start.spindicator.GetComponent<spin>().globalSpeed = new Vector3(0, 0, 90);
		Wait(2.5f);
		// 2.5 s at 90° per second is 225° about z, which leaves up.z at sin 30° = 0.5.
		Assert.Equal(0.5f, start.spindicator.transform.up.z, 2);
		Press(KeyCode.Space);
		Wait(0.3f);
		// After the first press, navigation stays off while the controls show.
		Assert.False(nav.navigationActive);
		Assert.True(start.controls.activeSelf);
		Wait(1.2f);
		Assert.Equal(0f, start.playerSupportText.GetComponent<TextMesh>().color.a);
		hub.notSignedIn.gameObject.SetActive(true);
		Press(KeyCode.Space);
		Wait(0.2f);
		// The press is ignored while the not-signed-in notice shows.
		Assert.False(nav.navigationActive);
		hub.notSignedIn.gameObject.SetActive(false);
		Press(KeyCode.Space);
		Wait(0.2f);
		Assert.True(nav.navigationActive);
		Assert.Same(languages, nav.selectedMenu);
		Assert.Same(english, nav.selectedElement);
		Wait(1f);
		Assert.Equal(Vector3.zero, languages.transform.localPosition);
		Assert.Equal(-17f, start.startMenu.transform.localPosition.x);
		Assert.Equal(Vector3.zero, start.uiGraphics.transform.localPosition);
	}

	[Fact]
	public void WithALanguageStoredThePressOpensTheMainMenuOnce()
	{
		DataManager.Instance.SetString("SelectedLanguage", "1");
		BuildMainMenu();
		Wait(4f);
		int phone = AirConsole.instance.Connect("Ann");
		Press(KeyCode.Space);
		// Keyboard and phone pressing together still open the main menu only once.
		Tap(phone, 0);
		Wait(1.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Same(main, nav.selectedMenu);
		Assert.Same(playMatch, nav.selectedElement);
		Assert.Equal(hub.lightGreyColor, playMatch.GetComponent<TextMesh>().color);
		Assert.Equal(-17f, start.uiGraphics.transform.localPosition.x);
	}

	[Fact]
	public void ThePadThatPressesOnTheTitleBecomesTheAssociatedPad()
	{
		DataManager.Instance.SetString("SelectedLanguage", "1");
		BuildMainMenu();
		Wait(4f);
		AirConsole.instance.Connect("Ann");
		Tap(AirConsole.instance.Connect("Bob"), 0);
		// Bob connects second and his tap picks the pad, so the index is 1, not Ann's.
		Assert.Equal(1, ProfileManager.Instance.associatedGamepadIDX);
	}

	[Fact]
	public void NavigatorMovesOpensAndGoesBackSavingOnlyWhenLeavingOptionsOrProfiles()
	{
		StartScreen.firstTime = false;
		// This value is set before the menu is built and saved on leaving Options. RumbleToggle is
		// set after that and only Quit is left afterwards, so it never reaches storage.
		DataManager.Instance.SetString("MusicVolume", "0.3");
		BuildMainMenu();
		Assert.True(nav.navigationActive);
		Assert.Same(playMatch, nav.selectedElement);
		Press(KeyCode.Return);
		Assert.Same(main, nav.selectedMenu);
		Wait(0.5f);

		// S, Down and W net one row down.
		Press(KeyCode.S);
		Press(KeyCode.DownArrow);
		Press(KeyCode.W);
		Assert.Same(optionsRow, nav.selectedElement);
		Assert.Equal(hub.darkGreyColor, playMatch.GetComponent<TextMesh>().color);
		HostInput.SetKey(KeyCode.S, true);
		// Holding S steps once at once, then waits before repeating. After 27 frames only one step
		// has happened; by 33 frames there has been a second.
		Host.RunFrames(27);
		Assert.Same(profilesRow, nav.selectedElement);
		Host.RunFrames(6);
		HostInput.SetKey(KeyCode.S, false);
		Host.Frame();
		Assert.Same(helpRow, nav.selectedElement);
		Press(KeyCode.UpArrow);
		Press(KeyCode.UpArrow);

		Press(KeyCode.Return);
		Assert.Same(options, nav.selectedMenu);
		Assert.True(options.gameObject.activeSelf);
		Assert.True(nav.bButtonGraphic.activeSelf);
		Assert.Same(options.defaultElement, nav.selectedElement);
		Assert.Same(optionsRow, main.selectedElement);
		Press(KeyCode.Escape);
		Assert.Same(main, nav.selectedMenu);
		Assert.False(options.gameObject.activeSelf);
		Assert.False(nav.bButtonGraphic.activeSelf);
		Assert.Same(playMatch, nav.selectedElement);
		// Going back forgets the row the main menu was left on. The selection returns to its
		// default, Play Match, not to Options.
		Assert.Null(main.selectedElement);
		Assert.Equal(hub.darkGreyColor, optionsRow.GetComponent<TextMesh>().color);

		// Phone: stick down past 0.6 moves one row, A opens, B goes back (no save from Quit).
		DataManager.Instance.SetString("RumbleToggle", "0");
		int phone = AirConsole.instance.Connect("Ann");
		AirConsole.instance.Send(phone, "{\"Height\":1000}");
		AirConsole.instance.Send(phone, "{\"xCoordinate\":-1,\"yCoordinate\":-1}");
		AirConsole.instance.Send(phone, "{\"xCoordinate\":100,\"yCoordinate\":100}");
		AirConsole.instance.Send(phone, "{\"xCoordinate\":100,\"yCoordinate\":140}");
		Host.RunFrames(2);
		Assert.Same(quitRow, nav.selectedElement);
		AirConsole.instance.Send(phone, "{\"xCoordinate\":-1,\"yCoordinate\":-1}");
		Tap(phone, 0);
		Assert.Same(quit, nav.selectedMenu);
		Tap(phone, 1);
		Assert.Same(main, nav.selectedMenu);
		Assert.False(Host.QuitRequested);

		Restart();
		DataManager stored = new GameObject("DataManager").AddComponent<DataManager>();
		Assert.Equal("0.3", stored.GetString("MusicVolume", "1"));
		Assert.False(stored.HasKey("RumbleToggle"));
	}

	[Fact]
	public void HowToPlayPagesCycleBothWaysAndClose()
	{
		StartScreen.firstTime = false;
		BuildMainMenu();
		Wait(0.5f);
		Press(KeyCode.W);
		Press(KeyCode.W);
		Press(KeyCode.Return);
		Assert.False(nav.navigationActive);
		Wait(0.6f);
		Assert.Equal(Vector3.zero, help.transform.localPosition);
		Assert.Equal("Objective", help.titleText.text);
		Assert.Contains("\n", help.captionText.text);
		// Two images at 2 per second each show for 0.5 s, so at 0.6 s the second one is up.
		Assert.Same(help.helpItems[0].slideshow.images[1], help.slideshowImage.material.mainTexture);

		Press(KeyCode.D);
		Assert.Equal("Shooting", help.titleText.text);
		Assert.True(help.keyboardControls.activeSelf);
		Assert.False(help.controllerControls.activeSelf);
		// A right after D is ignored; pages turn again only after 0.25 s.
		Press(KeyCode.A);
		Assert.Equal("Shooting", help.titleText.text);
		Wait(0.25f);
		Press(KeyCode.A);
		Wait(0.25f);
		// Turning left wraps: Shooting, Objective, then Checking.
		Press(KeyCode.A);
		Assert.Equal("Checking", help.titleText.text);
		int phone = AirConsole.instance.Connect("Ann");
		AirConsole.instance.Send(phone, "{\"Height\":1000}");
		AirConsole.instance.Send(phone, "{\"xCoordinate\":-1,\"yCoordinate\":-1}");
		AirConsole.instance.Send(phone, "{\"xCoordinate\":100,\"yCoordinate\":100}");
		AirConsole.instance.Send(phone, "{\"xCoordinate\":130,\"yCoordinate\":100}");
		// A stick held right repeats every 0.25 s and wraps: Checking, Objective, then Shooting.
		// Phone input also swaps in the controller controls.
		Wait(0.3f);
		Assert.Equal("Objective", help.titleText.text);
		Assert.True(help.controllerControls.activeSelf);
		Wait(0.25f);
		Assert.Equal("Shooting", help.titleText.text);
		AirConsole.instance.Send(phone, "{\"xCoordinate\":-1,\"yCoordinate\":-1}");

		Press(KeyCode.Backspace);
		Assert.True(nav.navigationActive);
		Assert.Same(main, nav.selectedMenu);
		Assert.False(howTo.gameObject.activeSelf);
		Wait(0.6f);
		Assert.Equal(-20f, help.transform.localPosition.x);
		// Pages no longer turn once the panel is closed.
		Press(KeyCode.D);
		Assert.Equal("Shooting", help.titleText.text);
	}

	[Fact]
	public void QuitAsksFirstAndEscapeQuitsWhereAQuitterListens()
	{
		StartScreen.firstTime = false;
		BuildMainMenu();
		Wait(0.5f);
		Press(KeyCode.W);
		Press(KeyCode.Return);
		Assert.Same(yes, nav.selectedElement);
		Press(KeyCode.S);
		Press(KeyCode.Return);
		Assert.Same(main, nav.selectedMenu);
		Assert.False(Host.QuitRequested);
		Press(KeyCode.W);
		Press(KeyCode.Return);
		// Reopening Quit lands on No, where it was left, so one W wraps up to Yes.
		Assert.Same(no, nav.selectedElement);
		Press(KeyCode.W);
		Press(KeyCode.Return);
		Assert.True(Host.QuitRequested);

		Host.QuitRequested = false;
		Load("Credits");
		Add<Quitter>("Quitter", null);
		Host.Frame();
		Press(KeyCode.Return);
		Assert.False(Host.QuitRequested);
		Press(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LeaveScreenControlsLoadTheirScenes()
	{
		Load("PlayerSelection");
		GameObject root = Make("Scene");
		root.SetActive(false);
		GameObject panel = Make("Options", Hub(root));
		panel.SetActive(false);
		hub.playerSelectionOptions_Manager = panel.AddComponent<PlayerSelectionOptions_Manager>();
		root.SetActive(true);
		int phone = AirConsole.instance.Connect("Ann");
		BackArrowLine back = Add<BackArrowLine>("BackArrow", null);
		back.lineObject = Add<LineRenderer>("Line", back.gameObject).gameObject;
		back.lineBackground = Add<LineRenderer>("LineBackground", back.gameObject).gameObject;
		back.arrowTip = Make("ArrowTip", back.gameObject);
		back.linePoints = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			back.linePoints[i] = Make("Point" + i, back.gameObject);
			// Points at (0,0), (2,0) and (2,2) form an L turning up.
			back.linePoints[i].transform.position = new Vector3(i == 0 ? 0 : 2, i == 2 ? 2 : 0, 0);
		}
		PlayerSelectionManager_V2.players = new System.Collections.Generic.List<PlayerData> { new PlayerData(false, 0, 1, 0) };
		ColorManager.colorsAssigned = true;
		Host.Frame();

		HostInput.SetKey(KeyCode.Backspace, true);
		Wait(1f);
		// Holding Backspace draws the back-arrow line; letting go clears it.
		Assert.True(back.lineObject.GetComponent<LineRenderer>().positionCount >= 2);
		HostInput.SetKey(KeyCode.Backspace, false);
		Host.Frame();
		Assert.Equal(0, back.lineObject.GetComponent<LineRenderer>().positionCount);
		hub.playerSelectionOptions_Manager.optionsOpened = true;
		HostInput.SetKey(KeyCode.Escape, true);
		// Holding Escape while options are open doesn't lead out. Once they close, leaving takes
		// more than 1.9 s and no more than 2.1 s of further hold.
		Wait(2.5f);
		Assert.Equal("PlayerSelection", Application.loadedLevelName);
		hub.playerSelectionOptions_Manager.optionsOpened = false;
		Wait(1.9f);
		Assert.Equal("PlayerSelection", Application.loadedLevelName);
		Wait(0.2f);
		HostInput.SetKey(KeyCode.Escape, false);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Leaving for the main menu empties the player list and clears the color assignment.
		Assert.Empty(PlayerSelectionManager_V2.players);
		Assert.False(ColorManager.colorsAssigned);

		Load("Credits");
		Add<ReturnToMainMenu>("Back", null);
		// A does nothing here; only B leads back.
		Tap(phone, 0);
		Assert.Equal("Credits", Application.loadedLevelName);
		Tap(phone, 1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CodeUnlocksTheHatDanceOnceAndAWrongPressStartsOver()
	{
		Load("MainMenu");
		Add<Windows10ControllerFix>("ControllerFix", null);
		DLS_Code code = Add<DLS_Code>("Code", null);
		code.dlsReward = Make("Reward", null);
		code.dlsReward.SetActive(false);
		Host.Frame();

		void Axis(string name, float value)
		{
			HostInput.SetAxis(name, value);
			Host.Frame();
			HostInput.SetAxis(name, 0);
			Host.Frame();
		}
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Press(KeyCode.X);
		// Keyboard presses leave the pad-2 code at its start.
		Assert.Equal(0, code.codeState);
		Axis("Joystick1Y_P2", 1);
		PressButton("A_P2");
		Axis("Joystick1Y_P2_DPAD", 1);
		Axis("Joystick1Y_P2", 1);
		PressButton("Y_P2");
		PressButton("X_P2");
		// Stick and D-pad both count as directions. Six inputs are in, and the seventh, left,
		// unlocks.
		Assert.Equal(6, code.codeState);
		Assert.False(DLS_Code.hatDanceUnlocked);
		Axis("Joystick1X_P2_DPAD", -1);
		Assert.True(DLS_Code.hatDanceUnlocked);
		Assert.True(code.dlsReward.activeSelf);

		foreach (KeyCode key in new[] { KeyCode.S, KeyCode.S, KeyCode.A, KeyCode.DownArrow, KeyCode.S, KeyCode.Y, KeyCode.X, KeyCode.A })
			Press(key);
		// Entering the code again ends back at 0, and the reward opened only once.
		Assert.Equal(0, code.codeState);
		Assert.Single(log, "Open");

		DLS_Code padCode = Add<DLS_Code>("PadCode", null);
		padCode.dlsReward = Make("PadReward", null);
		padCode.dlsReward.SetActive(false);
		Host.Frame();
		Axis("Joystick1Y_P2", 1);
		PressButton("A_P2");
		Axis("Joystick1Y_P2", 1);
		Axis("Joystick1Y_P2", 1);
		PressButton("Y_P2");
		PressButton("X_P2");
		PressButton("A_P2");
		Assert.True(padCode.dlsReward.activeSelf);

		Load("Arena3D");
		GameObject match = Make("GameManager", null);
		match.SetActive(false);
		Globals.gameManager = match.AddComponent<GameManager>();
		Globals.gameManager.pauseMenuManager = match.AddComponent<PauseMenu>();
		MusicManager music = Add<MusicManager>("Music", null);
		music.gameObject.AddComponent<AudioSource>();
		music.songs = new[] { AudioClip.Create("Song1", 44100, 1, 44100, false), AudioClip.Create("Song2", 44100, 1, 44100, false) };
		music.hatDance = AudioClip.Create("HatDance", 44100, 1, 44100, false);
		Host.Frame();
		// With the hat dance unlocked, the arena plays it in place of the song list.
		Assert.Same(music.hatDance, music.GetComponent<AudioSource>().clip);
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SignInWithNobodySignedInShowsTheNoticeThenAnAddedUserIsShown()
	{
		StartScreen.firstTime = false;
		BuildMainMenu();
		Host.Frame();
		Assert.Equal("Not Signed In", display.gamerTagText.text);
		PressButton("Y_ALL");
		Wait(0.1f);
		// Y with nobody signed in shows the notice and stops navigation, so S moves nothing.
		Assert.True(hub.notSignedIn.gameObject.activeSelf);
		Assert.False(nav.navigationActive);
		Press(KeyCode.S);
		Assert.Same(playMatch, nav.selectedElement);

		int phone = AirConsole.instance.Connect("Ann");
		Tap(phone, 0);
		// The phone A dismisses the notice and reloads MainMenu, back at its title with no user
		// selected.
		Assert.Equal(new[] { "MainMenu", "MainMenu" }, scenes);
		Assert.True(StartScreen.firstTime);
		Assert.Equal(-1, DataManager.Instance.selectedUserID);

		DataManager.Instance.SetString("SelectedLanguage", "1");
		DataManager.Instance.Save();
		DataManager.Instance.SetString("SelectedLanguage", "0");
		BuildMainMenu();
		Wait(4f);
		Users.UsersManager.AddUser("Ann");
		PressButton("Y_ALL");
		Wait(0.3f);
		Assert.False(ProfileManager.Instance.processing);
		Assert.False(hub.notSignedIn.gameObject.activeSelf);
		Assert.Same(main, nav.selectedMenu);
		Assert.Same(playMatch, nav.selectedElement);
		Assert.Equal("Ann", display.gamerTagText.text);
	}

	// Ann signs in over a save that can't be read.
	void SignInOverABrokenSave()
	{
		Users.UsersManager.AddUser("Ann");
		PlayerPrefs.SetString("DataManager", "{broken");
		StartScreen.firstTime = false;
		BuildMainMenu();
		Host.Frame();
		PressButton("Y_ALL");
	}

	[Fact]
	public void AFailedLoadOffersRetryAndTheRetryLoads()
	{
		SignInOverABrokenSave();
		Wait(1f);
		Assert.True(loading.gameObject.activeSelf);
		Assert.True(loading.loadingObject.GetChild(0).gameObject.activeSelf);
		Assert.False(loading.menuObject.GetChild(0).gameObject.activeSelf);
		// The loading view shows for about 1 s; by 2.1 s the retry prompt replaces it.
		Wait(1.1f);
		Assert.False(loading.loadingObject.GetChild(0).gameObject.activeSelf);
		Assert.True(loading.menuObject.GetChild(0).gameObject.activeSelf);
		int phone = AirConsole.instance.Connect("Ann");
		Tap(phone, 0);
		Wait(0.2f);
		Assert.True(ProfileManager.Instance.processing);
		Assert.True(loading.gameObject.activeSelf);
		Assert.True(loading.loadingObject.GetChild(0).gameObject.activeSelf);

		PlayerPrefs.SetString("DataManager", "{\"MusicVolume\":\"0.5\"}");
		Wait(2f);
		Tap(phone, 0);
		Wait(0.5f);
		Assert.False(loading.gameObject.activeSelf);
		Assert.False(ProfileManager.Instance.processing);
		Assert.False(ProfileManager.playingWithoutSaving);
		Assert.Equal("0.5", DataManager.Instance.GetString("MusicVolume", "1"));
		Assert.True(nav.navigationActive);
		Assert.Equal("Ann", display.gamerTagText.text);
	}

	[Fact]
	public void ContinuingWithoutSavingAfterAFailedLoadLeavesTheSaveUntouched()
	{
		SignInOverABrokenSave();
		Wait(2.1f);
		Assert.True(loading.menuObject.GetChild(1).gameObject.activeSelf);
		int phone = AirConsole.instance.Connect("Ann");
		Tap(phone, 1);
		Wait(0.2f);
		Assert.True(ProfileManager.playingWithoutSaving);
		Assert.False(ProfileManager.Instance.processing);
		Assert.False(loading.gameObject.activeSelf);
		Assert.True(nav.navigationActive);
		DataManager.Instance.SetString("MusicVolume", "0.3");
		DataManager.Instance.Save();
		// Playing without saving never writes, so the broken save stays as it was.
		Assert.Equal("{broken", PlayerPrefs.GetString("DataManager", ""));
	}

	[Fact]
	public void PressAPromptHidesTheDisplayAndSignsInWithoutSaving()
	{
		Users.UsersManager.AddUser("Ann");
		BuildMainMenu();
		ControllerWait wait = Add<ControllerWait>("PressA", null);
		wait.profileWait = true;
		Host.Frame();
		int phone = AirConsole.instance.Connect("Ann");
		Tap(phone, 1);
		// B leaves the prompt waiting. Only A's press signs in without saving, and processing ends
		// on its release.
		Assert.False(ProfileManager.playingWithoutSaving);
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":0}");
		Host.Frame();
		Assert.True(ProfileManager.playingWithoutSaving);
		Assert.True(ProfileManager.Instance.processing);
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":1}");
		Host.RunFrames(2);
		Assert.False(ProfileManager.Instance.processing);
		PressButton("Y_ALL");
		Wait(0.1f);
		Assert.False(nav.navigationActive);
	}

	[Fact]
	public void SignOutScreenReturnsAfterItsTimeEvenWhenPaused()
	{
		foreach (string from in new[] { "Arena3D", "PlayerSelection" })
		{
			Load(from);
			Add<LastSceneSetter>("LastScene", null);
			// Time scale 0 pauses the game, yet the sign-out timer still fires between 6.9 s and
			// 7.1 s.
			Time.timeScale = 0;
			Load("SignOut");
			Add<ProfileActivitySceneTimer>("Timer", null);
			Host.Frame();
			// These are set after the sign-out scene is up, so the asserts below see the timer's
			// own reset.
			StartScreen.firstTime = false;
			DataManager.Instance.selectedUserID = 0;
			Wait(6.9f);
			Assert.Equal("SignOut", Application.loadedLevelName);
			Wait(0.2f);
			// From a match the way back passes LoadMainMenu; from player selection it goes
			// straight to MainMenu.
			Assert.Equal(from == "Arena3D" ? "LoadMainMenu" : "MainMenu", Application.loadedLevelName);
			Assert.True(StartScreen.firstTime);
			Assert.Equal(-1, DataManager.Instance.selectedUserID);
		}
	}
}
