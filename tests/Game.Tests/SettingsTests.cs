/*
 * Builds the main menu scene by hand each time the MainMenu level loads, then drives it with key
 * presses, AirConsole phone messages and a joystick axis. It checks that the language, volume,
 * resolution, quality, rumble and display-area settings take effect, are written to DataManager
 * and come back after Launch, which restarts the engine over the same saved data. BuildMenu wires
 * the menu tree and Rows links each list into a loop. The navigator fields let a test jump
 * straight to a menu or row. Dispose puts back the localization statics captured when the test
 * object was created, and resets the system language to English.
 */
using System;
using System.Collections;
using NDream.AirConsole;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SettingsTests : EngineTest
{
	MenuNavigator navigator;
	MenuList languageMenu, qualityMenu;
	ListElement[] optionRows, languageRows, qualityRows, rumbleRows;
	ListElement windowedRow;
	TextMesh optionsLabel;
	AudioSource music;
	Camera camera;

	/// <summary>
	/// Captured at construction so Dispose can give later tests the localization state they had
	/// before these tests cleared it.
	/// </summary>
	readonly string language = LocalizationManager.language;
	readonly Hashtable texts = LocalizationManager.gameTextHashTable;

	public override void Dispose()
	{
		Host.SystemLanguage = SystemLanguage.English;
		FreshStatics();
		LocalizationManager.language = language;
		LocalizationManager.gameTextHashTable = texts;
		base.Dispose();
	}

	/// <summary>
	/// Launch clears these statics so nothing from the previous run carries over through them;
	/// whatever a test sees afterwards has to come from DataManager's saved data.
	/// </summary>
	static void FreshStatics()
	{
		LocalizationManager.language = null;
		LocalizationManager.gameTextHashTable = null;
		LocalizationManager.updateStrings = false;
		VolumeManager.musicVolume = VolumeManager.effectsVolume = 1f;
		ProfileManager.playingWithoutSaving = false;
	}

	/// <summary>
	/// A start of the program over the same saved data: fresh engine and statics, the objects the
	/// first scene keeps, then the menu scene, built as it loads.
	/// </summary>
	void Launch()
	{
		Restart();
		FreshStatics();
		Boot.CreatePersistentObjects();
		Make("Splash").AddComponent<SetResolution>();
		LoadMenu();
	}

	void LoadMenu()
	{
		// The handler builds the menu during the load, before a frame runs any of its components.
		// It is removed after that frame so a later load in the same test does not build a second
		// menu on top of this one.
		Action<string> build = scene => BuildMenu();
		Host.SceneLoaded += build;
		Application.LoadLevel("MainMenu");
		Host.Frame();
		Host.SceneLoaded -= build;
		// 0.6 seconds of menu time pass before the test starts pressing keys.
		Host.RunSeconds(0.6f);
	}

	void BuildMenu()
	{
		GameObject root = Make("Menu");
		// The root stays inactive until every field is set, so Awake on the menu components sees
		// complete references.
		root.SetActive(false);
		root.AddComponent<MenuControllers>();
		MenuManager manager = root.AddComponent<MenuManager>();
		manager.lightGreyColor = Color.white;
		manager.darkGreyColor = Color.grey;
		root.AddComponent<MenuGlobals>().menuManagerAssigner = manager;
		manager.accountManager = root.AddComponent<AccountManager>();
		manager.menuNavigator = navigator = root.AddComponent<MenuNavigator>();
		navigator.nextMenuSound = Make("Next", root).AddComponent<AudioSource>();
		navigator.nextMenuSound.gameObject.AddComponent<MenuSoundEffectsVolume>();
		navigator.prevMenuSound = Make("Previous", root).AddComponent<AudioSource>();
		navigator.scrollSound = Make("Scroll", root).AddComponent<AudioSource>();
		navigator.selectionLine = Make("Line", root);
		navigator.GUISlider = Make("Slider", root);
		navigator.bButtonGraphic = Make("B", root);
		navigator.navigationActive = true;
		manager.localizationManager = root.AddComponent<LocalizationManager>();
		root.AddComponent<LocalizationHashMaps>();
		music = Make("Music", root).AddComponent<AudioSource>();
		music.gameObject.AddComponent<MenuMusicEffectsVolume>();
		camera = Make("Main Camera").AddComponent<Camera>();
		TitleSafeAdjust safe = camera.gameObject.AddComponent<TitleSafeAdjust>();
		safe.minSize = 5;
		safe.maxSize = 7;

		GameObject slider = navigator.GUISlider;
		// The main menu is active and selected and has only the Options row, so a first Return
		// from it always opens Options.
		MenuList main = navigator.selectedMenu = navigator.mainMenu = Menu("MainMenu", slider, null, true);
		ListElement optionsRow = Rows(main, "Options")[0];
		optionsLabel = optionsRow.GetComponent<TextMesh>();
		optionsRow.gameObject.AddComponent<LocalizedTextMesh>().textKey = "menu_options";
		MenuList options = optionsRow.connectedMenu = navigator.optionsMenu = Menu("Options", slider, main, false);
		optionRows = Rows(options, "Music", "Effects", "Resolution", "Quality", "Rumble", "Display");
		for (int i = 0; i < 2; i++)
		{
			VolumeAdjuster volume = optionRows[i].gameObject.AddComponent<VolumeAdjuster>();
			// Row 0 gets volume type 0 and row 1 gets type 1; the volume test reads row 0 as the
			// music volume, applied to the Music source, and row 1 as effects.
			volume.volumeType = (VolumeAdjuster.VolumeType)i;
			volume.leftArrow = Arrow(optionRows[i]);
			volume.rightArrow = Arrow(optionRows[i]);
			volume.value = Make("Value", optionRows[i].gameObject).AddComponent<TextMesh>();
		}
		// From the display test's assertions with minSize 5 and maxSize 7: a shown 5 gives
		// orthographic size 6, 8 gives 5.4 and 10 gives 5, so each step of one moves the size 0.2
		// toward minSize.
		TitleSafeAdjuster display = optionRows[5].gameObject.AddComponent<TitleSafeAdjuster>();
		display.cameraToAdjust = safe;
		display.leftArrow = Arrow(optionRows[5]);
		display.rightArrow = Arrow(optionRows[5]);
		display.value = Make("Value", optionRows[5].gameObject).AddComponent<TextMesh>();

		MenuList resolutions = optionRows[2].connectedMenu = Menu("Resolution", slider, options, false);
		ListElement[] modes = Rows(resolutions, "Fullscreen", "Windowed");
		modes[0].gameObject.AddComponent<FullscreenSelector>().fullScreen = true;
		modes[1].gameObject.AddComponent<FullscreenSelector>();
		// Windowed replaces Fullscreen as the menu default set by Rows and is also the resolution
		// list's default element.
		windowedRow = resolutions.defaultElement = modes[1];
		GameObject prefab = Host.CreatePrefab("ResolutionRow");
		prefab.AddComponent<TextMesh>();
		prefab.AddComponent<ListElement>();
		prefab.AddComponent<ResolutionListElement>();
		// The list fills the scroller from this prefab; the resolution test finds rows such as
		// "1920x1080" and "1280x720" in it.
		LoadResolutionList list = Make("List", Make("Scroller", resolutions.gameObject)).AddComponent<LoadResolutionList>();
		list.resolutionPrefab = prefab;
		list.menuNavigator = navigator;
		list.defaultResolutionElement = windowedRow;

		qualityMenu = optionRows[3].connectedMenu = Menu("Quality", slider, options, false);
		qualityRows = Rows(qualityMenu, "Potato", "Low", "Medium", "High", "Maximum");
		for (int i = 0; i < qualityRows.Length; i++)
			qualityRows[i].gameObject.AddComponent<QualitySelector>().qualitySetting = (QualitySelector.QualitySetting)i;

		MenuList rumble = optionRows[4].connectedMenu = Menu("Rumble", slider, options, false);
		rumble.gameObject.AddComponent<RumbleDefault>();
		rumbleRows = Rows(rumble, "On", "Off");
		for (int i = 0; i < 2; i++)
			rumbleRows[i].gameObject.AddComponent<RumbleSelector>().rumbleOn = 1 - i;

		// The language menu is active but not selected; the language test selects it directly.
		languageMenu = Menu("Language", slider, null, true);
		GameObject startScreen = Make("StartScreen");
		startScreen.SetActive(false);
		StartScreen start = startScreen.AddComponent<StartScreen>();
		start.title = Make("Title", startScreen);
		start.navigator = navigator;
		languageRows = Rows(languageMenu, "English", "German");
		for (int i = 0; i < 2; i++)
		{
			LocalizationMenuChoice choice = languageRows[i].gameObject.AddComponent<LocalizationMenuChoice>();
			// Each choice stores its row's name, so picking German saves "German" under
			// LocalizationLanguage.
			choice.language = languageRows[i].name;
			choice.flagSelector = Make("Flag", languageRows[i].gameObject);
			choice.start = start;
			// Only the Options label is localized, which makes it the text the language test
			// watches.
			choice.textMeshes = new[] { optionsRow.GetComponent<LocalizedTextMesh>() };
		}
		root.SetActive(true);
	}

	static MenuList Menu(string name, GameObject parent, MenuList previous, bool active)
	{
		GameObject menu = Make(name, parent);
		menu.SetActive(active);
		MenuList list = menu.AddComponent<MenuList>();
		list.previousMenu = previous;
		return list;
	}

	/// <summary>
	/// Rows linked up and down in a loop; the first is the menu's default.
	/// </summary>
	static ListElement[] Rows(MenuList menu, params string[] names)
	{
		ListElement[] rows = new ListElement[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject row = Make(names[i], menu.gameObject);
			row.AddComponent<TextMesh>().text = names[i];
			rows[i] = row.AddComponent<ListElement>();
		}
		for (int i = 0; i < rows.Length; i++)
		{
			// The modulo closes the loop: with six option rows, row 5 links down to row 0 and row
			// 0 links up to row 5, so moving past the last row wraps to the first.
			rows[i].connectedDown = rows[(i + 1) % rows.Length];
			rows[(i + 1) % rows.Length].connectedUp = rows[i];
		}
		menu.defaultElement = rows[0];
		return rows;
	}

	static GameObject Arrow(ListElement row)
	{
		GameObject arrow = Make("Arrow", row.gameObject);
		arrow.AddComponent<PlayerBox_ScrollArrow>();
		return arrow;
	}

	static void Press(KeyCode key, int times)
	{
		for (int i = 0; i < times; i++)
			Press(key);
	}

	/// <summary>
	/// Reads the child TextMesh named Value that the volume and display rows were given.
	/// </summary>
	string Shown(int optionRow) => optionRows[optionRow].transform.Find("Value").GetComponent<TextMesh>().text;

	/// <summary>
	/// From the main menu: Options, down to the row, A.
	/// </summary>
	static void OpenOption(int row)
	{
		// Assumes the main menu is selected with nothing moved yet: Return opens Options on Music,
		// S moves down to the row, and Return opens its submenu.
		Press(KeyCode.Return);
		Press(KeyCode.S, row);
		Press(KeyCode.Return);
	}

	/// <summary>
	/// The null default lets a missing key read as null instead of an empty string.
	/// </summary>
	static string Saved(string key) => DataManager.Instance.GetString(key, null);

	[Fact]
	public void AChosenLanguageRewritesTheTextsAndIsRestoredAfterARestart()
	{
		// With French as the system language the label still starts as "Options".
		Host.SystemLanguage = SystemLanguage.French;
		Launch();
		Assert.Equal("Options", optionsLabel.text);
		// As StartScreen.SlideInLocalization hands the navigator to the language list.
		navigator.selectedMenu = languageMenu;
		navigator.selectedElement = languageRows[0];
		// S moves the selection to German, and the flag moves with it.
		Press(KeyCode.S);
		Assert.True(languageRows[1].transform.Find("Flag").gameObject.activeSelf);
		Assert.False(languageRows[0].transform.Find("Flag").gameObject.activeSelf);
		int phone = AirConsole.instance.Connect("Ann");
		// Button 0 from a phone, as State 0 and then State 1, confirms the choice; three frames
		// let the texts update.
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":0}");
		AirConsole.instance.Send(phone, "{\"Button\":0,\"State\":1}");
		Host.RunFrames(3);
		Assert.Equal("Optionen", optionsLabel.text);
		Assert.Equal("German", Saved("LocalizationLanguage"));
		// "1" is German's position in the language list.
		Assert.Equal("1", Saved("SelectedLanguage"));
		// Only saved data survives Launch, so this test saves before it.
		DataManager.Instance.Save();

		Launch();
		Assert.Equal("German", LocalizationManager.language);
		Assert.Equal("Optionen", optionsLabel.text);
		Assert.Equal("1", Saved("SelectedLanguage"));
	}

	[Fact]
	public void VolumeStepsAreClampedShownSavedOnLeavingOptionsAndAppliedAtStart()
	{
		Launch();
		Press(KeyCode.Return);
		// Music starts at 10 and D does not raise it further; four A presses then take it to 6.
		Press(KeyCode.D);
		Assert.Equal("10", Shown(0));
		Press(KeyCode.A, 4);
		Press(KeyCode.S);
		// In Dpad mode the phone's dPad messages steer, and each dPad 2 press and release lowers
		// effects by one, from 10 to 9 to 8.
		InputSurrogate.Instance.currentControlMode = ControlMode.Dpad;
		int phone = AirConsole.instance.Connect("Ann");
		for (int i = 0; i < 2; i++)
		{
			AirConsole.instance.Send(phone, "{\"dPad\":2,\"State\":0}");
			Host.RunFrames(2);
			AirConsole.instance.Send(phone, "{\"dPad\":2,\"State\":1}");
			Host.RunFrames(2);
		}
		Assert.Equal("6", Shown(0));
		Assert.Equal("8", Shown(1));
		// A shown 6 is volume 0.6 on the Music source.
		Assert.Equal(0.6f, music.volume, 3);
		// No Save is called before Launch, so leaving Options with Escape is what must write both
		// volumes.
		Press(KeyCode.Escape);

		Launch();
		Assert.Equal(0.6f, VolumeManager.musicVolume, 3);
		Assert.Equal(0.8f, VolumeManager.effectsVolume, 3);
		Assert.Equal(0.6f, music.volume, 3);
		Press(KeyCode.Return);
		Assert.Equal("6", Shown(0));
		Assert.Equal("8", Shown(1));
	}

	[Fact]
	public void AResolutionRowSetsTheScreenSizeAndTheFullscreenSelectorApplies()
	{
		Launch();
		OpenOption(2);
		// The list opens on the row matching the current screen size.
		Assert.Equal("1920x1080", navigator.selectedElement.GetComponent<TextMesh>().text);
		Press(KeyCode.S);
		Assert.Equal("1280x720", navigator.selectedElement.GetComponent<TextMesh>().text);
		// Choosing 1280x720 sets the size and keeps fullscreen.
		Press(KeyCode.Return);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.True(Screen.fullScreen);
		Press(KeyCode.S, 2);
		Press(KeyCode.Return);
		// Selecting the Windowed row directly and confirming turns fullscreen off without changing
		// the width.
		navigator.selectedElement = windowedRow;
		Press(KeyCode.Return);
		Assert.False(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);

		// Back in the menu scene the list is built again and starts on the size in use.
		LoadMenu();
		OpenOption(2);
		Assert.Equal("1280x720", navigator.selectedElement.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void AQualityRowSetsTheQualityLevelAndOnlyTheSelectedRowApplies()
	{
		Launch();
		OpenOption(3);
		// Maximum, index 4, is already selected on opening.
		Assert.Equal(qualityRows[4], navigator.selectedElement);
		// Two W presses go up to Medium, index 2.
		Press(KeyCode.W, 2);
		Press(KeyCode.Return);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Press(KeyCode.S, 3);
		Press(KeyCode.Return);
		Assert.Equal(qualityRows[2], navigator.selectedElement);
		Press(KeyCode.W);
		// The navigator broadcasts the choice to the whole list (MenuNavigator.cs:65).
		qualityMenu.gameObject.BroadcastMessage("SelectMenuElement", SendMessageOptions.DontRequireReceiver);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void RumbleOffIsStoredAndPreselected()
	{
		Launch();
		OpenOption(4);
		// With no saved rumble value, On is preselected.
		Assert.Equal(rumbleRows[0], navigator.selectedElement);
		Press(KeyCode.S);
		Press(KeyCode.Return);
		// Choosing Off writes "0" at once.
		Assert.Equal("0", Saved("RumbleToggle"));
		Press(KeyCode.S, 4);
		Press(KeyCode.Return);
		Assert.Equal(rumbleRows[1], navigator.selectedElement);
		// Two Escapes go back through Options to the main menu.
		Press(KeyCode.Escape, 2);

		Launch();
		OpenOption(4);
		// After the restart the saved "0" makes Off the preselected row.
		Assert.Equal(rumbleRows[1], navigator.selectedElement);
		Press(KeyCode.W);
		Press(KeyCode.Return);
		Assert.Equal("1", Saved("RumbleToggle"));
	}

	[Fact]
	public void TheDisplayAreaStepsWithinZeroToOneAndReachesTheCamera()
	{
		Launch();
		// At start the shown 5 sits halfway, giving size 6 between minSize 5 and maxSize 7.
		Assert.Equal(6f, camera.orthographicSize, 3);
		Press(KeyCode.Return);
		// Five S presses from Music reach Display, row 5.
		Press(KeyCode.S, 5);
		Assert.Equal("5", Shown(5));
		// Six D presses from 5 stop at 10, the top of the range.
		Press(KeyCode.D, 6);
		Assert.Equal("10", Shown(5));
		Assert.Equal(5f, camera.orthographicSize, 3);
		for (int i = 0; i < 2; i++)
		{
			// Each tilt of the axis to -1 and back to 0 counts as one step down, so two pulses
			// take 10 to 8 and the size to 5.4.
			HostInput.SetAxis("Joystick1X_P2", -1);
			Host.Frame();
			HostInput.SetAxis("Joystick1X_P2", 0);
			Host.Frame();
		}
		Assert.Equal("8", Shown(5));
		Assert.Equal(5.4f, camera.orthographicSize, 3);
		Press(KeyCode.Escape);

		Launch();
		// The 5.4 comes back after Launch even though no Save is called here.
		Assert.Equal(5.4f, camera.orthographicSize, 3);
	}
}
