/*
 * Drives the account screens through simulated key presses and phone datagrams, then checks what
 * is shown and what ends up in the "UserAccounts" string. MenuScene wires a main menu, the profile
 * list, one profile's pages and a new-profile player box; SelectionScene wires eight player boxes
 * for phones; Box builds one box with each of its steps inactive. Type, KeyTurn, Tap and PhoneTurn
 * break a name or choice into single wheel steps, each followed by idle frames, and Error, Shown,
 * Rows and RowSymbol read back what is displayed. The constructor clears the static state the
 * tests share, and Reload reads the accounts back through a new AccountManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class AccountTests : EngineTest
{
	/// <summary>
	/// 29 entries: A to Z, then space, DEL and END. Type counts wheel steps by index in this array,
	/// and Box hands the same array to the name step, so both agree on the order.
	/// </summary>
	static readonly string[] Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Select(c => c.ToString()).Concat(new[] { " ", "DEL", "END" }).ToArray();
	/// <summary>
	/// An account's symbol number indexes this array, so two steps right from symbol 0 show
	/// "Square" and the account is saved with symbol 2.
	/// </summary>
	static readonly string[] SymbolNames = { "sym_circle", "sym_triangle", "sym_square", "sym_pentagon", "sym_cross", "sym_hearts", "sym_clubs", "sym_diamonds" };
	// Two accounts as earlier sessions leave them: name, symbol, 7 stats, 10 challenge scores, 3 medal counts.
	const string Amy = "AMY,5,3,1,7,2,4,6,59.5,40,-1,-2,-2,-2,-2,-2,-2,-2,-2,1,2,3";
	/// <summary>
	/// ZED's hold time of 125.7 seconds is expected on the stats page as "Hold Time: 2:05", two
	/// minutes and five seconds.
	/// </summary>
	const string Zed = "ZED,7,2,5,9,1,8,3,125.7,12,9,-1,-2,-2,-2,-2,-2,-2,-2,0,1,0";

	/// <summary>
	/// One dark and one light material per symbol; tests compare a row's material by reference to
	/// tell which symbol it shows and which of the two variants it has.
	/// </summary>
	readonly Material[] dark = SymbolNames.Select(n => new Material(Shader.Find("Diffuse")) { name = "dark " + n }).ToArray();
	readonly Material[] light = SymbolNames.Select(n => new Material(Shader.Find("Diffuse")) { name = "light " + n }).ToArray();
	/// <summary>
	/// Named after the symbols and shared by every account display and symbol picker that Box
	/// builds.
	/// </summary>
	readonly Texture2D[] symbolTextures = SymbolNames.Select(n => new Texture2D(1, 1) { name = n }).ToArray();
	/// <summary>
	/// Set by MenuScene for the profile tests; SelectionScene leaves them unset.
	/// </summary>
	MenuNavigator nav;
	MenuList main, profiles, profile;
	ListElement newRow;
	ProfileList list;
	ProfileStats stats;
	PlayerBox_V2 box;

	/// <summary>
	/// Accounts, language, the no-save flag, the player roster and
	/// AIDifficultyManager.skill_shooting are static, so each is reset here to keep one test's
	/// accounts or players out of the next.
	/// </summary>
	public AccountTests()
	{
		Boot.CreatePersistentObjects();
		AccountManager.accounts = new List<Account>();
		LocalizationManager.language = "English";
		ProfileManager.playingWithoutSaving = false;
		PlayerSelectionManager_V2.players = null;
		AIDifficultyManager.skill_shooting = null;
	}

	[Fact]
	public void CreateProfilesWithTheLetterWheelAndSymbolPicker()
	{
		MenuScene();
		// Return opens Profiles from the main menu, and the second Return takes the [New] row into
		// the new-profile page with the player box.
		Press(KeyCode.Return);
		Press(KeyCode.Return);
		Host.Frame();
		Assert.Equal(PlayerBox_V2.PlayerBoxState.CREATEACCOUTNNAME, box.currentState);
		// An empty name presses only END; from A the shorter way to END is one step left.
		Type("", KeyTurn, () => Press(KeyCode.Space));
		Assert.Equal("The name\nmust contain\nletters!", Error(box.boxObject_nameError));
		// Space closes the error and returns to the name wheel.
		Press(KeyCode.Space);
		Type("BO", KeyTurn, () => Press(KeyCode.Space));
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PICKSYMBOL, box.currentState);
		// The picker starts at symbol 0; two steps right reach symbol 2.
		KeyTurn(1);
		KeyTurn(1);
		Assert.Equal("Square", box.boxObject_pickSymbol.GetComponent<PlayerBox_PickSymbol>().symbolNameText.text);
		Press(KeyCode.Space);
		// Picking the symbol saves the account and hides the holder of the player box.
		Assert.False(box.transform.parent.gameObject.activeSelf);
		Assert.Equal(new[] { "[New]", "    BO" }, Rows());

		// The new-account row is reached from the accounts by moving up.
		Press(KeyCode.W);
		Assert.Same(newRow, nav.selectedElement);
		// Return on [New] opens the name step again, empty, shown as a single underscore.
		Press(KeyCode.Return);
		Host.Frame();
		Assert.Equal("_", Shown());
		// BO now clashes with the saved account, so END shows the in-use error instead of moving
		// on to the symbol.
		Type("BO", KeyTurn, () => Press(KeyCode.Space));
		Assert.Equal("That name is\nalready in use!", Error(box.boxObject_nameError));
		// Closing the error keeps the typed letters, so the display reads "BO_" and Backspace then
		// removes the O.
		Press(KeyCode.Space);
		Assert.Equal("BO_", Shown());
		Press(KeyCode.Backspace);
		Type("EA", KeyTurn, () => Press(KeyCode.Space));
		// One step left from symbol 0 wraps to 7, the last of the eight symbols.
		KeyTurn(-1);
		Press(KeyCode.Space);
		Assert.Equal(new[] { "[New]", "    BO", "    BEA" }, Rows());
		// Escape from the profile list returns to the main menu.
		Press(KeyCode.Escape);
		Assert.Same(main, nav.selectedMenu);

		// Read back after a restart, the accounts come in the order they were made, each with the
		// symbol it was given.
		Assert.Equal(new[] { "BO 2", "BEA 7" }, Reload().Select(a => a.name + " " + a.symbol));
	}

	[Fact]
	public void BrowseProfilesShowStatsAndChangeASymbol()
	{
		// Accounts are joined by ';', the same form the assertion further down expects after a
		// save.
		DataManager.Instance.SetString("UserAccounts", Amy + ";" + Zed);
		MenuScene();
		Press(KeyCode.Return);
		// Each account row is indented four spaces under [New].
		Assert.Equal(new[] { "[New]", "    AMY", "    ZED" }, Rows());
		Assert.Equal("AMY", MenuGlobals.menuManager.selectedAccount?.name);
		// On entry AMY's row carries the light material and ZED's the dark one; moving down swaps
		// them.
		Assert.Equal(new[] { light[5], dark[7] }, new[] { RowSymbol(1), RowSymbol(2) });
		Press(KeyCode.S);
		Assert.Same(dark[5], RowSymbol(1));
		Assert.Same(light[7], RowSymbol(2));
		// Return on ZED's row selects that account and opens its profile page.
		Press(KeyCode.Return);
		Assert.Equal("ZED", MenuGlobals.menuManager.selectedAccount.name);
		// Down to Stats, then Return opens the stats page; one frame lets its texts be filled.
		Press(KeyCode.S);
		Press(KeyCode.Return);
		Host.Frame();
		Assert.Equal(new[] { "Wins: 2", "Losses: 5", "Goals: 9", "Oopsies: 1", "Checks: 8", "Deaths: 3", "Hold Time: 2:05" },
			new[] { stats.winsText, stats.lossesText, stats.goalsText, stats.oopsiesText, stats.checksText, stats.deathsText, stats.holdTimeText }.Select(t => t.text));
		Press(KeyCode.Escape);
		// Escape returns to the profile page on its first row, Symbol; Return opens the picker,
		// Down moves to symbol 1 and Return picks it and goes back to the profile page.
		Press(KeyCode.Return);
		Press(KeyCode.S);
		Press(KeyCode.Return);
		Assert.Same(profile, nav.selectedMenu);
		Assert.Same(dark[1], RowSymbol(2));
		Press(KeyCode.Escape);
		Press(KeyCode.Escape);

		Reload();
		// Only ZED's symbol field changes, from 7 to 1; every other field is written back as it
		// was read.
		Assert.Equal(Amy + ";" + Zed.Replace("ZED,7,", "ZED,1,"), DataManager.Instance.GetString("UserAccounts", ""));

		// A machine whose culture writes a decimal comma reads and writes the same save.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		// The culture is restored in finally, so a failed load or save cannot leave de-DE in place
		// for later tests on this thread.
		try
		{
			AccountManager.LoadAccounts();
			AccountManager.SaveAccounts();
		}
		finally { Thread.CurrentThread.CurrentCulture = culture; }
		Assert.Equal(Amy + ";" + Zed.Replace("ZED,7,", "ZED,1,"), DataManager.Instance.GetString("UserAccounts", ""));
	}

	[Fact]
	public void DeletingAProfileClearsItsStatsButKeepsNameAndSymbol()
	{
		DataManager.Instance.SetString("UserAccounts", Amy + ";" + Zed);
		MenuScene();
		// Return opens the list on AMY's row and Return again opens AMY's page; up from Symbol
		// wraps to Delete, the last of its three linked rows.
		Press(KeyCode.Return);
		Press(KeyCode.Return);
		Press(KeyCode.W);
		Press(KeyCode.Return);
		// The confirmation page opens on No; Down reaches Yes, and Return deletes and returns to
		// the profile list.
		Press(KeyCode.S);
		Press(KeyCode.Return);
		Assert.Same(profiles, nav.selectedMenu);
		Press(KeyCode.Escape);

		Reload();
		// AMY keeps her name and symbol 5; the seven stats become 0, the challenge scores go back
		// to -1 followed by nine -2, and the three medal counts become 0.
		Assert.Equal("AMY,5,0,0,0,0,0,0,0,-1,-2,-2,-2,-2,-2,-2,-2,-2,-2,0,0,0;" + Zed, DataManager.Instance.GetString("UserAccounts", ""));
	}

	[Fact]
	public void PhonesChooseOrMakeAnAccountInAPlayerBox()
	{
		// Saved with ZED first, yet the test expects AMY one step right of [New] and AMY before
		// ZED when read back.
		DataManager.Instance.SetString("UserAccounts", Zed + ";" + Amy);
		PlayerSelectionManager_V2 selection = SelectionScene();
		PlayerBox_V2[] boxes = selection.playerBoxes;

		// A phone's first datagram, with A down, signs it into the first free box.
		Tap("p1");
		Assert.Equal(PlayerBox_V2.PlayerBoxState.CHOOSEACCOUNT, boxes[0].currentState);
		// The chooser opens with [New] in the middle display.
		Assert.Equal("[New]\n", boxes[0].boxObject_chooseAccount.GetComponent<PlayerBox_ChooseAccount>().middleAccount.GetComponent<PlayerBox_AccountDisplay>().accountName.text);
		// One step right from [New] reaches AMY, and the next tap signs the box in with her.
		PhoneTurn("p1", 1);
		Tap("p1");
		Assert.Equal("AMY", boxes[0].playerAccount.name);
		Assert.Equal("AMY", boxes[0].boxObject_signedIn.GetComponent<PlayerBox_SignedIn>().accountDisplay.accountName.text);

		// The second phone gets the next free box and tries AMY too.
		Tap("p2");
		PhoneTurn("p2", 1);
		Tap("p2");
		Assert.Equal("Account already\nsigned in!", Error(boxes[1].boxObject_loginError));
		// Back to the choice, then [New]; the name is held by the box until the symbol is picked.
		Tap("p2");
		Tap("p2");
		// The name is typed through p2's x field and A button, with the same wheel steps Type uses
		// for keys.
		Type("BEA", d => PhoneTurn("p2", d), () => Tap("p2"));
		Assert.Equal(PlayerBox_V2.PlayerBoxState.PICKSYMBOL, boxes[1].currentState);

		// The third phone takes box 2 and picks [New] at once.
		Tap("p3");
		Tap("p3");
		// BEA is not saved yet, but because box 1 holds the name the third box is refused it.
		Type("BEA", d => PhoneTurn("p3", d), () => Tap("p3"));
		Assert.Equal("That name is\nalready in use!", Error(boxes[2].boxObject_nameError));

		// One step right from symbol 0 gives BEA symbol 1, and this pick saves the account.
		PhoneTurn("p2", 1);
		Tap("p2");
		Assert.Equal(PlayerBox_V2.PlayerBoxState.SIGNEDIN, boxes[1].currentState);
		// Each of the three boxes a phone took has controllerNumber 9; the untouched fourth box
		// keeps -1.
		Assert.Equal(new[] { 9, 9, 9, -1 }, boxes.Take(4).Select(b => b.controllerNumber));
		// Reload(false) keeps the running DataManager and only adds a new AccountManager; BEA
		// comes after the two loaded accounts.
		Assert.Equal(new[] { "AMY 5", "ZED 7", "BEA 1" }, Reload(false).Select(a => a.name + " " + a.symbol));
	}

	[Fact]
	public void SavesWithoutChallengeScoresOrMedalsLoadWithDefaults()
	{
		// OLD has only a name, a symbol and seven stats: nine fields, with no challenge scores or
		// medals.
		DataManager.Instance.SetString("UserAccounts", "OLD,3,1,2,3,4,5,6,7.5;" + Zed);
		Account old = Reload(false)[0];
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { old.wins, old.losses, old.goals, old.selfGoals, old.checks, old.deaths });
		// The missing challenge scores take the same values a deleted account gets: -1 then nine
		// -2.
		Assert.Equal(new[] { -1, -2, -2, -2, -2, -2, -2, -2, -2, -2 }, old.challengeScores);
		Assert.Equal(0, old.shotblockerMedals + old.roughhouserMedals + old.untouchableMedals);
	}

	// A fresh AccountManager reads the accounts back; with restart, only what DataManager saved survives.
	List<Account> Reload(bool restart = true)
	{
		// After Restart a new DataManager is made first, so LoadAccounts has stored data to read.
		if (restart)
		{
			Restart();
			new GameObject("DataManager").AddComponent<DataManager>();
		}
		new GameObject("AccountManager").AddComponent<AccountManager>();
		// LoadAccounts refills the static AccountManager.accounts, which is returned as it is.
		AccountManager.LoadAccounts();
		return AccountManager.accounts;
	}

	// Types a name on the letter wheel (which starts at A) and picks END.
	static void Type(string name, Action<int> turn, Action press)
	{
		// at is the wheel's index; it starts at 0 (A) and after each press stays on the entry just
		// picked.
		int at = 0;
		foreach (string key in name.Select(c => c.ToString()).Concat(new[] { "END" }))
		{
			// steps is the forward distance modulo 29; above 14 the backward way is shorter. From
			// A to END (28): 28 > 14 gives -1, one step left. From B (1) to O (14): 13 steps
			// right. From O to END: 14, so fourteen steps right.
			int to = Array.IndexOf(Letters, key), steps = (to - at + Letters.Length) % Letters.Length;
			if (steps > Letters.Length / 2)
				steps -= Letters.Length;
			for (int i = 0; i < Math.Abs(steps); i++)
				turn(Math.Sign(steps));
			at = to;
			// press confirms the letter, or END, once the wheel is on it.
			press();
		}
	}

	static void KeyTurn(int direction)
	{
		// The axis is held for exactly one frame, then released, and 12 idle frames follow before
		// the next step.
		HostInput.SetAxis("HorizontalKeyboard", direction);
		Host.Frame();
		HostInput.SetAxis("HorizontalKeyboard", 0);
		Host.RunFrames(12);
	}

	// Phones as the UDP server leaves them: one controller per id holding its last datagram.
	static void Send(string id, int x, int a)
	{
		// x goes in the second field and a in the sixth and eleventh; every other field is 0.
		string data = id + ";" + x + ";0;0;0;" + a + ";0;0;0;0;" + a + ";0;0;0";
		// The first datagram from an id registers a new controller in SmartphoneManager's static
		// list; later ones update that controller in place.
		SmartphoneController phone = SmartphoneManager.GetControllerByID(id);
		if (phone == null)
			SmartphoneManager.connectedSmartphones.Add(new SmartphoneController(data));
		else
			phone.InterpretString(data);
	}

	static void Tap(string id)
	{
		// A is down for one frame and up for the next, so the press and the release each fall on
		// their own frame.
		Send(id, 0, 1);
		Host.Frame();
		Send(id, 0, 0);
		Host.Frame();
	}

	static void PhoneTurn(string id, int direction)
	{
		// Like KeyTurn, but through the phone's x field: one frame turned, then 12 idle frames.
		Send(id, direction, 0);
		Host.Frame();
		Send(id, 0, 0);
		Host.RunFrames(12);
	}

	static string Error(GameObject step)
	{
		// One frame lets the step fill its text; the name-error component is tried first, and
		// otherwise the step must hold a login error.
		Host.Frame();
		return (step.GetComponent<PlayerBox_NameError>()?.errorText ?? step.GetComponent<PlayerBox_LoginError>().errorText).text;
	}

	/// <summary>
	/// Joins the ten name displays, so with BO typed it reads "BO_".
	/// </summary>
	string Shown() => string.Concat(box.boxObject_createAccountName.GetComponent<PlayerBox_CreateAccountName>().currentNameDisplays.Select(t => t.text));

	/// <summary>
	/// The bool test on each element skips destroyed ones; texts come back in child order.
	/// </summary>
	IEnumerable<string> Rows() => list.GetComponentsInChildren<ListElement>().Where(r => r).Select(r => r.GetComponent<TextMesh>().text);

	/// <summary>
	/// The account prefab's only child is the Symbol renderer made in MenuScene, so child 0 is the
	/// row's symbol.
	/// </summary>
	Material RowSymbol(int row) => list.GetComponentsInChildren<ListElement>().First(r => r && r.listNum == row).transform.GetChild(0).GetComponent<Renderer>().sharedMaterial;

	MenuManager Manager()
	{
		GameObject go = new GameObject("MenuManager");
		// The object stays inactive while components are added and wired, so none of them wakes
		// before its fields are set.
		go.SetActive(false);
		MenuManager manager = go.AddComponent<MenuManager>();
		go.AddComponent<MenuGlobals>().menuManagerAssigner = manager;
		manager.localizationManager = go.AddComponent<LocalizationManager>();
		go.AddComponent<LocalizationHashMaps>();
		manager.accountManager = go.AddComponent<AccountManager>();
		go.AddComponent<MenuControllers>();
		manager.lightGreyColor = Color.white;
		manager.darkGreyColor = Color.gray;
		go.SetActive(true);
		return manager;
	}

	// The main menu's Profiles row, the profile list, one profile's page (symbol, stats, delete
	// with a yes/no page) and the new-profile page holding a player box in profile menu mode.
	void MenuScene()
	{
		MenuManager manager = Manager();
		// Every menu page is made under the slider object, and each starts inactive except main.
		GameObject slider = Make("GUISlider");
		nav = Make("MenuNavigator").AddComponent<MenuNavigator>();
		manager.menuNavigator = nav;
		main = Menu("Main", slider, null);
		main.gameObject.SetActive(true);
		profiles = Menu("Profiles", slider, main);
		profile = Menu("Profile", slider, profiles);
		MenuList symbols = Menu("Symbols", slider, profile), statsPage = Menu("Stats", slider, profile);
		MenuList delete = Menu("Delete", slider, profile), create = Menu("NewProfile", slider, profiles);
		// Link returns its rows, so [0] becomes the page's default row.
		main.defaultElement = Link(Row("Profiles", main, profiles))[0];

		GameObject scroller = Make("Scroller", profiles.gameObject);
		list = Make("ProfileList", scroller).AddComponent<ProfileList>();
		list.darkSymbols = dark;
		list.lightSymbols = light;
		list.menuNavigator = nav;
		list.individualProfileMenu = profile;
		// [New] sits under the ProfileList, opens the new-profile page, is the profile list's
		// default row and is kept in newRow for assertions.
		list.newAccountElement = profiles.defaultElement = newRow = Link(Row("[New]", null, create, list.gameObject))[0];
		// Each saved account becomes a copy of this prefab: a text, a ListElement and a Symbol
		// child whose renderer gets a dark or light material.
		list.accountPrefab = Host.CreatePrefab("Account");
		list.accountPrefab.AddComponent<TextMesh>();
		list.accountPrefab.AddComponent<ListElement>();
		Make("Symbol", list.accountPrefab).AddComponent<MeshRenderer>();
		list.accountPrefab.AddComponent<ProfileListElement>();

		ProfileScreen screen = profile.gameObject.AddComponent<ProfileScreen>();
		screen.profileList = list;
		screen.listScroller = scroller;
		// Symbol, Stats and Delete form a ring, so moving up from Symbol reaches Delete.
		profile.defaultElement = Link(Row("Symbol", profile, symbols), Row("Stats", profile, statsPage), Row("Delete", profile, delete))[0];
		// Eight symbol rows, each with a graphic holding the dark and light material for its
		// index.
		symbols.defaultElement = Link(Enumerable.Range(0, SymbolNames.Length).Select(i =>
		{
			ListElement row = Row(SymbolNames[i], symbols);
			Make("Graphic", row.gameObject).AddComponent<MeshRenderer>();
			SymbolGraphic graphic = row.gameObject.AddComponent<SymbolGraphic>();
			graphic.symbolNum = i;
			graphic.darkSymbol = dark[i];
			graphic.lightSymbol = light[i];
			return row;
		}).ToArray())[0];
		statsPage.defaultElement = Link(Row("Back", statsPage))[0];
		stats = statsPage.gameObject.AddComponent<ProfileStats>();
		TextMesh Label(string key)
		{
			GameObject label = Make(key, statsPage.gameObject);
			label.AddComponent<LocalizedTextMesh>().textKey = key;
			return label.AddComponent<TextMesh>();
		}
		stats.winsText = Label("stats_wins");
		stats.lossesText = Label("stats_losses");
		stats.goalsText = Label("stats_goals");
		stats.oopsiesText = Label("stats_oopsies");
		stats.checksText = Label("stats_checks");
		stats.deathsText = Label("stats_deaths");
		stats.holdTimeText = Label("stats_holdTime");
		// No is linked first so the confirmation page opens on it; only Yes carries DeleteProfile.
		ListElement no = Row("No", delete), yes = Row("Yes", delete);
		yes.gameObject.AddComponent<DeleteProfile>().menuNavigator = nav;
		delete.defaultElement = Link(no, yes)[0];

		create.defaultElement = Link(Row("Name", create))[0];
		GameObject holder = Make("BoxHolder", slider);
		// The holder starts hidden; CreateNewAccountMenu is given it as its player box, and it is
		// expected hidden again once an account is made.
		holder.SetActive(false);
		box = Box(holder, true);
		create.gameObject.AddComponent<CreateNewAccountMenu>().playerBox = holder;

		// Both selectedMenu and mainMenu start on main.
		nav.selectedMenu = nav.mainMenu = main;
		nav.profilesMenu = profiles;
		nav.navigationActive = true;
		nav.selectionLine = Make("SelectionLine");
		nav.GUISlider = slider;
		nav.bButtonGraphic = Make("BButton");
		nav.nextMenuSound = nav.gameObject.AddComponent<AudioSource>();
		nav.prevMenuSound = nav.gameObject.AddComponent<AudioSource>();
		nav.scrollSound = nav.gameObject.AddComponent<AudioSource>();
		Host.RunSeconds(0.6f);
	}

	// The player selection scene: 8 boxes, the options panel closed, and the phones' registry.
	PlayerSelectionManager_V2 SelectionScene()
	{
		MenuManager manager = Manager();
		GameObject options = Make("Options");
		// The options panel stays inactive, and the selection object stays inactive until its
		// eight boxes are assigned, so they exist before it wakes.
		options.SetActive(false);
		manager.playerSelectionOptions_Manager = options.AddComponent<PlayerSelectionOptions_Manager>();
		// The SmartphoneManager sits on a child of a "Smartphones" object; Send adds phones to its
		// static list.
		Make("SmartphoneManager", Make("Smartphones")).AddComponent<SmartphoneManager>();
		GameObject go = Make("PlayerSelection");
		go.SetActive(false);
		PlayerSelectionManager_V2 selection = manager.playerSelectionManager_V2 = go.AddComponent<PlayerSelectionManager_V2>();
		selection.playerBoxes = Enumerable.Range(0, 8).Select(i => Box(go, false)).ToArray();
		go.SetActive(true);
		Host.RunFrames(2);
		return selection;
	}

	static MenuList Menu(string name, GameObject parent, MenuList previous)
	{
		GameObject go = Make(name, parent);
		// Pages start inactive; previousMenu is the page Escape leads back to, as from Profiles to
		// main.
		go.SetActive(false);
		MenuList menu = go.AddComponent<MenuList>();
		menu.previousMenu = previous;
		return menu;
	}

	static ListElement Row(string name, MenuList menu, MenuList connected = null, GameObject parent = null)
	{
		// A row sits under its menu unless a parent is given, as for [New] under the profile list;
		// its TextMesh holds the row's name, which Rows reads.
		GameObject go = Make(name, parent ?? menu.gameObject);
		go.AddComponent<TextMesh>().text = name;
		ListElement row = go.AddComponent<ListElement>();
		row.connectedMenu = connected;
		return row;
	}

	static ListElement[] Link(params ListElement[] rows)
	{
		// Each row's down link is the next row and the next row's up link is this one, the last
		// wrapping to the first; a single row links to itself.
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].connectedDown = rows[(i + 1) % rows.Length];
			rows[(i + 1) % rows.Length].connectedUp = rows[i];
		}
		return rows;
	}

	static AnimationCurve Curve() => AnimationCurve.Linear(0, 0, 1, 1);

	static TextMesh Text(GameObject parent) => Make("Text", parent).AddComponent<TextMesh>();

	static GameObject Arrow(GameObject parent)
	{
		GameObject arrow = Make("Arrow", parent);
		arrow.AddComponent<PlayerBox_ScrollArrow>().startingSize = Vector3.one;
		return arrow;
	}

	static GameObject[] Slots(GameObject parent) => Enumerable.Range(0, 5).Select(i =>
	{
		GameObject slot = Make("Slot" + i, parent);
		slot.AddComponent<MeshRenderer>();
		slot.AddComponent<PlayerBox_Letter>().fadeCurve = Curve();
		return slot;
	}).ToArray();

	PlayerBox_AccountDisplay Display(GameObject parent)
	{
		PlayerBox_AccountDisplay display = Make("Account", parent).AddComponent<PlayerBox_AccountDisplay>();
		display.accountName = Text(display.gameObject);
		display.symbolIcon = Make("Icon", display.gameObject);
		display.symbolIcon.AddComponent<MeshRenderer>();
		display.symbolTextures = symbolTextures;
		display.fadeCurve = Curve();
		return display;
	}

	/// <summary>
	/// profileMenuMode is true for the box on the new-profile page and false for the eight
	/// selection boxes.
	/// </summary>
	PlayerBox_V2 Box(GameObject parent, bool profileMenuMode)
	{
		GameObject go = Make("PlayerBox", parent);
		PlayerBox_V2 b = go.AddComponent<PlayerBox_V2>();
		b.profileMenuMode = profileMenuMode;
		b.boxActive = false;
		b.movementCurve = b.lineScaleCurve = Curve();
		b.verticalLines = Make("Lines", go);
		GameObject Step(string name)
		{
			GameObject step = Make(name, go);
			step.SetActive(false);
			return step;
		}

		b.boxObject_pressStart = Step("PressStart");
		PlayerBox_PressStart pressStart = b.boxObject_pressStart.AddComponent<PlayerBox_PressStart>();
		pressStart.accountDisplay = Display(pressStart.gameObject);
		pressStart.movementCurve = Curve();
		b.boxObject_signedIn = Step("SignedIn");
		PlayerBox_SignedIn signedIn = b.boxObject_signedIn.AddComponent<PlayerBox_SignedIn>();
		signedIn.accountDisplay = Display(signedIn.gameObject);
		signedIn.movementCurve = signedIn.pulseCurve = Curve();
		signedIn.pulseBox = Make("Pulse", signedIn.gameObject);
		signedIn.pulseBox.AddComponent<MeshRenderer>();
		b.boxObject_chooseAccount = Step("ChooseAccount");
		PlayerBox_ChooseAccount choose = b.boxObject_chooseAccount.AddComponent<PlayerBox_ChooseAccount>();
		choose.fadeInElements = Make("FadeIn", choose.gameObject);
		choose.scrollObject = Make("Scroll", choose.fadeInElements);
		choose.leftAccount = Display(choose.scrollObject).gameObject;
		choose.middleAccount = Display(choose.scrollObject).gameObject;
		choose.rightAccount = Display(choose.scrollObject).gameObject;
		choose.selectAccountText = Text(choose.gameObject);
		choose.leftArrow = Arrow(choose.gameObject);
		choose.rightArrow = Arrow(choose.gameObject);
		choose.movementCurve = choose.fadeInCurve = Curve();

		b.boxObject_createAccountName = Step("CreateAccountName");
		PlayerBox_CreateAccountName name = b.boxObject_createAccountName.AddComponent<PlayerBox_CreateAccountName>();
		name.leftArrow = Arrow(name.gameObject);
		name.rightArrow = Arrow(name.gameObject);
		name.movementCurve = name.fadeInCurve = Curve();
		name.fadeInElements = Make("FadeIn", name.gameObject);
		name.enterNameTitleText = Text(name.gameObject);
		name.scrollObject = Make("Scroll", name.fadeInElements);
		name.letterObjects = Slots(name.scrollObject);
		// Ten text slots show the typed name, and five letter slots make up the wheel.
		name.currentNameDisplays = Enumerable.Range(0, 10).Select(i => Text(name.gameObject)).ToArray();
		name.currentLetterUnderline = Make("Underline", name.gameObject);
		name.letters = Letters;
		// One 1×1 texture per wheel entry, named after it.
		name.letterTextures = Letters.Select(l => new Texture2D(1, 1) { name = l }).ToArray();

		b.boxObject_pickSymbol = Step("PickSymbol");
		PlayerBox_PickSymbol pick = b.boxObject_pickSymbol.AddComponent<PlayerBox_PickSymbol>();
		pick.leftArrow = Arrow(pick.gameObject);
		pick.rightArrow = Arrow(pick.gameObject);
		pick.movementCurve = pick.fadeInCurve = Curve();
		pick.fadeInElements = Make("FadeIn", pick.gameObject);
		pick.scrollObject = Make("Scroll", pick.fadeInElements);
		pick.symbolObjects = Slots(pick.scrollObject);
		pick.symbolNameText = Text(pick.gameObject);
		pick.pickSymbolTitleText = Text(pick.gameObject);
		pick.symbolNames = SymbolNames;
		pick.symbolTextures = symbolTextures;

		b.boxObject_nameError = Step("NameError");
		b.boxObject_nameError.AddComponent<PlayerBox_NameError>().errorText = Text(b.boxObject_nameError);
		b.boxObject_loginError = Step("LoginError");
		b.boxObject_loginError.AddComponent<PlayerBox_LoginError>().errorText = Text(b.boxObject_loginError);
		b.boxObject_colorChange = Make("ColorChange", go);
		b.boxObject_colorChange.AddComponent<PlayerBox_ColorChange>();
		return b;
	}
}
