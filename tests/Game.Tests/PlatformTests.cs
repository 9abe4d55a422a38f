/*
 * Covers the platform-facing pieces: controller rumble, joystick detection and counting, suspend
 * saving, the user list display, string storage, telemetry events, spreadsheet-to-C# localization
 * generation, arena-name trimming and two debug keys. Most tests build components on inactive
 * objects through Inactive, wire their fields, then activate them and run frames or simulated
 * seconds. Sample supplies typed arguments for reflective calls, and WriteXlsx writes a small
 * spreadsheet package for the converter to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using DataPlatform;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PlatformTests : EngineTest
{
	/// <summary>
	/// Adds the component to an inactive object, so the caller can set its fields before activation
	/// makes Unity run its Awake and Start.
	/// </summary>
	static T Inactive<T>(string name) where T : Component
	{
		GameObject made = Make(name);
		made.SetActive(false);
		return made.AddComponent<T>();
	}

	[Fact]
	public void RumblePresetsPulseTheGamepadUnlessRumbleIsStoredOff()
	{
		Make("DataManager").AddComponent<DataManager>();
		BallVibrator ball = Make("Ball").AddComponent<BallVibrator>();
		// Pulses are recorded per (device, motor name) key. Each new pulse overwrites that key, so
		// every assert reads the latest pulse on that motor.
		var pulses = Gamepad.GamepadPlugin.LastPulse;
		pulses.Clear();
		ball.presetVibrate(rumblePreset.Shoot);
		Assert.Equal((0.5f, 0f, 300), pulses[(0UL, "RightMotor")]);
		ball.presetVibrate(rumblePreset.PuckPing);
		Assert.Equal((0.3f, 0f, 200), pulses[(0UL, "LeftTrigger")]);
		ball.presetVibrate(rumblePreset.Bumper);
		Assert.Equal((1f, 0.5f, 100), pulses[(0UL, "LeftMotor")]);
		// Bumper is expected to keep changing motors over time: after 0.45 s, RightTrigger and a
		// weaker LeftMotor pulse have been recorded.
		Host.RunSeconds(0.45f);
		Assert.Equal((0.25f, 0.5f, 100), pulses[(0UL, "RightTrigger")]);
		Assert.Equal((0.5f, 0f, 100), pulses[(0UL, "LeftMotor")]);
		// The RightPalm custom motor is expected to land on the RightMotor key.
		ball.customVibrate(rumbleMotor.RightPalm, 0.2f, 0.1f, 200);
		Assert.Equal((0.2f, 0.1f, 200), pulses[(0UL, "RightMotor")]);

		pulses.Clear();
		// No frames run after the clear. Disrespect is fired before rumble is switched off, yet it
		// is also expected to record nothing straight away, and both calls made after the "0"
		// toggle must stay silent.
		ball.presetVibrate(rumblePreset.Disrespect);
		DataManager.Instance.SetString("RumbleToggle", "0");
		ball.presetVibrate(rumblePreset.Goal);
		ball.customVibrate(rumbleMotor.LeftPalm, 1f, 1f, 100);
		Assert.Empty(pulses);
	}

	[Fact]
	public void ControllerFixFlagsXboxOnePadsAndTheCounterSkipsEmptyNames()
	{
		// The empty middle name is skipped by the counter, so three names count as "2". Only the
		// "Xbox One For Windows" pad is flagged.
		HostInput.SetJoystickNames("Controller (Xbox One For Windows)", "", "Wireless Controller");
		DeviceCounter counter = Inactive<DeviceCounter>("Pads");
		counter.controllerCounter = counter.gameObject.AddComponent<TextMesh>();
		counter.gameObject.AddComponent<Windows10ControllerFix>();
		counter.gameObject.SetActive(true);
		Host.Frame();
		Assert.Equal(new[] { true, false, false, false }, Windows10ControllerFix.controllerUsesWin10.Take(4));
		Assert.Equal("2", counter.controllerCounter.text);

		HostInput.SetJoystickNames("Wireless Controller", "Xbox One Wireless");
		// After a level load and two frames the flags follow the new name list, where the second
		// pad is now the flagged one.
		Application.LoadLevel("MainMenu");
		Host.Frame();
		Host.Frame();
		Assert.Equal(new[] { false, true }, Windows10ControllerFix.controllerUsesWin10.Take(2));
		Assert.Equal("2", counter.controllerCounter.text);
	}

	[Fact]
	public void SuspendSavesThroughDataManagerUsersPrintAndStorageRoundTrips()
	{
		Make("DataManager").AddComponent<DataManager>();
		DataManager.Instance.SetString("RumbleToggle", "0");
		GameObject lifecycle = Make("Lifecycle");
		lifecycle.AddComponent<SuspendingResuming>();
		// The Suspending message must persist the data. Restart drops in-memory state, so reading
		// "0" against a default of "1" proves the value was written out.
		lifecycle.SendMessage("Suspending");
		Restart();
		Make("DataManager").AddComponent<DataManager>();
		Assert.Equal("0", DataManager.Instance.GetString("RumbleToggle", "1"));

		Users.UsersManager.AddUser("Ann");
		Users.UsersManager.AddUser("Bob");
		// The user list text stays empty through 2.9 s and is filled by 3.1 s, and a changed user
		// list shows within the next 3 s.
		Make("Lifecycle").AddComponent<SuspendingResuming>().SendMessage("Resuming", 2.5);
		TextMesh list = Make("Users").AddComponent<TextMesh>();
		list.gameObject.AddComponent<PrintUsers>();
		Host.RunSeconds(2.9f);
		Assert.True(string.IsNullOrEmpty(list.text));
		Host.RunSeconds(0.2f);
		Assert.Equal("Ann\nBob", list.text);
		Users.UsersManager.Clear();
		Users.UsersManager.AddUser("Cy");
		Host.RunSeconds(3f);
		Assert.Equal("Cy", list.text);

		byte[] bytes = StorageUtilities.StringToByteArray("Zoë;Ann,3");
		// Nine characters give ten bytes, because ë takes two bytes in UTF-8.
		Assert.Equal(10, bytes.Length);
		Assert.Equal("Zoë;Ann,3", StorageUtilities.ByteArrayToString(bytes));
	}

	[Fact]
	public void EachTelemetrySendSendsOneEventWithItsNameAndParametersInOrder()
	{
		// Collects every public static Send method. The fixed count of 35 makes any added or
		// removed method fail here.
		MethodInfo[] sends = typeof(Events).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name.StartsWith("Send")).ToArray();
		Assert.Equal(35, sends.Length);
		foreach (MethodInfo send in sends)
		{
			// By-ref parameters are sampled by their element type, so every value comes from
			// Sample.
			object[] args = send.GetParameters().Select((p, i) => Sample(p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType, i)).ToArray();
			DynamicEvent.Sent.Clear();
			send.Invoke(null, args);
			DynamicEvent sent = Assert.Single(DynamicEvent.Sent);
			// The event name is the method name with its four-letter "Send" prefix removed, and
			// the parameters must match the arguments in order.
			Assert.Equal(send.Name.Substring(4), sent.Name);
			Assert.Equal(args, sent.Parameters);
		}
	}

	/// <summary>
	/// Makes each value depend on the parameter's position, so two swapped parameters of the same
	/// type still fail the equality. Types not listed fall back to the plain int position.
	/// </summary>
	static object Sample(Type type, int i)
	{
		if (type == typeof(string)) return "s" + i;
		if (type == typeof(Guid)) return new Guid(i, 0, 0, new byte[8]);
		if (type == typeof(float)) return i + 0.5f;
		if (type == typeof(uint)) return (uint)i;
		if (type == typeof(ulong)) return (ulong)i;
		return i;
	}

	[Fact]
	public void XlsConverterWritesTheLocalizationHashMapsSourceBesideTheSheet()
	{
		// A unique folder per run keeps parallel or repeated runs from reading each other's
		// sheets.
		string folder = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "Localization"));
		string[] languages = { "English", "French", "Spanish", "Italian", "German" };
		IEnumerable<string[]> rows = new[] { new[] { "Key" }.Concat(languages).ToArray() }
			.Concat(Enumerable.Range(0, 3).Select(r => new[] { "key" + r }.Concat(languages.Select(l => r == 0 && l == "French" ? "Café" : r == 1 && l == "English" ? "He said \"hi\" \\o/" : l + r)).ToArray()));
		WriteXlsx(Path.Combine(folder, "Localization", "Localization.xls"), rows);
		Host.DataPath = folder;
		try
		{
			XLSConverter converter = Inactive<XLSConverter>("Converter");
			converter.excelReader = converter.gameObject.AddComponent<EXCELREADER>();
			converter.convert = true;
			converter.gameObject.SetActive(true);
			Host.Frame();
			string[] lines = File.ReadAllLines(Path.Combine(folder, "Localization", "LocalizationHashMaps.cs"));
			Assert.Contains("		hashTable_French.Add(\"key0\", \"Caf\\u00e9\");", lines);
			Assert.Contains("		hashTable_German.Add(\"key2\", \"German2\");", lines);
			Assert.Contains("		hashTable_English.Add(\"key1\", \"He said \\\"hi\\\" \\\\o/\");", lines);
			// Three keys times five languages gives 15 Add lines.
			Assert.Equal(15, lines.Count(l => l.Contains(".Add(")));
			Assert.Contains("public class LocalizationHashMaps : MonoBehaviour", lines);
			// The converter is expected to clear its convert flag after one run.
			Assert.False(converter.convert);
		}
		finally
		{
			// DataPath is static host state, so it is reset even if an assert fails.
			Host.DataPath = null;
		}
	}

	/// <summary>
	/// Writes only a workbook, its relationships and one sheet of inline strings. Column letters
	/// are 'A' plus the index, so at most 26 columns fit, and cell text goes in unescaped, so it
	/// must not contain XML-special characters such as &lt; or &amp;.
	/// </summary>
	static void WriteXlsx(string path, IEnumerable<string[]> rows)
	{
		const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
		{
			void Part(string name, string xml)
			{
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
					writer.Write(xml);
			}
			Part("xl/workbook.xml", "<workbook xmlns=\"" + main + "\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Text\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
			Part("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
			Part("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + main + "\"><sheetData>" + string.Concat(rows.Select((row, r) =>
				"<row r=\"" + (r + 1) + "\">" + string.Concat(row.Select((cell, c) => "<c r=\"" + (char)('A' + c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + cell + "</t></is></c>")) + "</row>")) + "</sheetData></worksheet>");
		}
	}

	[Fact]
	public void ArenaNamesAreTrimmedByGlyphWidth()
	{
		Make("DataManager").AddComponent<DataManager>();
		string[] names = { "Ring", "Wide Wall World Cup" };
		for (int i = 0; i < names.Length; i++)
		{
			CustomArena arena = new CustomArena(3, i);
			for (int x = 0; x < 3; x++)
				for (int y = 0; y < 3; y++)
					arena.tileArray[x, y] = new ArenaTile(ArenaTile.TileType.GROUND, ArenaTile.TileColor.WHITE, 0);
			arena.arenaName = names[i];
			DataManager.Instance.SetString("CustomLevel" + i, arena.GenerateString());
		}
		// The count is stored as "1", yet both levels, under indices 0 and 1, are expected in the
		// list.
		DataManager.Instance.SetString("NumCustomLevels", "1");

		TextMeshWidth widths = Make("Widths").AddComponent<TextMeshWidth>();
		ArenaCreatorManager manager = Inactive<ArenaCreatorManager>("ArenaCreator");
		manager.textMeshWidth = widths;
		manager.saveLoad = manager.gameObject.AddComponent<ArenaCreatorSaveLoad>();
		manager.menuManager = manager.gameObject.AddComponent<ArenaCreatorMenuManager>();
		manager.menuManager.loadMenu = manager.gameObject.AddComponent<ArenaCreatorMenu>();
		ArenaCreatorGlobal.arenaCreatorManager = manager;
		GameObject entry = Host.CreatePrefab("ArenaEntry");
		entry.AddComponent<ArenaCreatorMenuElement>().elementTitleText = entry.AddComponent<TextMesh>();
		entry.AddComponent<ArenaCreatorArenaListElement>();
		ArenaCreatorArenaList list = Make("ArenaList").AddComponent<ArenaCreatorArenaList>();
		list.listElementPrefab = entry;
		list.noArenasMessage = Make("NoArenas");
		list.listElements = new List<ArenaCreatorMenuElement>();
		list.PopulateList();
		// The longer name is cut by glyph width and given "..."; the short one is left whole.
		Assert.Equal(new[] { "Ring", "Wide Wall World ..." }, list.listElements.Select(e => e.elementTitleText.text));

		MenuGlobals.menuManager = Inactive<MenuManager>("MenuManager");
		MenuGlobals.menuManager.textMeshWidth = widths;
		LevelList levels = Inactive<LevelList>("Levels");
		// TrimToSize cuts to width without adding an ellipsis. Twenty '#' glyphs fit as 15 within
		// 13 units.
		Assert.Equal("Wide Wall World", levels.TrimToSize("Wide Wall World Cup", 13f));
		Assert.Equal(15, levels.TrimToSize(new string('#', 20), 13f).Length);
	}

	[Fact]
	public void CtrlPDeletesEverySavedKeyButPAloneDoesNot()
	{
		PlayerPrefs.SetString("DataManager", "{}");
		PlayerPrefs.Save();
		Make("Debug").AddComponent<ResetPlayerPrefs>();
		// P alone must keep the saved key; with RightControl held, the same press deletes it.
		Press(KeyCode.P);
		Assert.True(PlayerPrefs.HasKey("DataManager"));
		HostInput.SetKey(KeyCode.RightControl, true);
		Press(KeyCode.P);
		Assert.False(PlayerPrefs.HasKey("DataManager"));
	}

	[Fact]
	public void HoldingZForcesReadyAndEndStartsADebugMatch()
	{
		Boot.CreatePersistentObjects();
		ProfileManager.Instance.lastScene = "MainMenu";
		MenuGlobals.menuManager = Inactive<MenuManager>("MenuManager");
		MenuGlobals.menuManager.playerSelectionManager_V2 = Inactive<PlayerSelectionManager_V2>("Boxes");
		// A signed-in box on controller 1 with an account is the minimum player for forcing ready
		// and starting a match.
		PlayerBox_V2 box = Inactive<PlayerBox_V2>("Box");
		box.currentState = PlayerBox_V2.PlayerBoxState.SIGNEDIN;
		box.controllerNumber = 1;
		box.playerAccount = new Account("Ann");
		MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes = new[] { box };
		PlayerSelectionOptions_Manager options = Inactive<PlayerSelectionOptions_Manager>("Options");
		options.backgroundObject = Make("Background");
		options.controlLabelsObject = Make("Labels");
		options.startButtonObject = Make("StartButton");
		options.startButtonArrows = new GameObject[0];
		options.backgroundAnimationCurve = options.startButtonAnimationCurve = new AnimationCurve();
		options.fader = Make("Fader");
		options.fader.AddComponent<MeshRenderer>();
		options.numTeam0AIScroller = Inactive<PlayerSelectionOptions_Scroller>("Team0AI");
		options.numTeam1AIScroller = Inactive<PlayerSelectionOptions_Scroller>("Team1AI");
		MenuGlobals.menuManager.playerSelectionOptions_Manager = options;
		options.gameObject.SetActive(true);
		Make("TeamSelect").AddComponent<ACGameSelectManager>();
		TextMesh debugText = Make("DBText").AddComponent<TextMesh>();
		debugText.gameObject.AddComponent<DBTextFieldSetup>();
		Host.Frame();
		Assert.False(options.allPlayersReady);
		// Holding Z for one frame forces every player ready, which also shows the background
		// object.
		HostInput.SetKey(KeyCode.Z, true);
		Host.Frame();
		Assert.True(options.allPlayersReady && options.backgroundObject.activeSelf);
		HostInput.SetKey(KeyCode.Z, false);

		// The team is set before End, so the debug match has one player to load.
		box.currentTeam = 0;
		Press(KeyCode.End);
		Host.Frame();
		// Expected match: Arena3D, three goals to win, an arena name from the surrogate's list,
		// Ann as the only player, and "Load Scene" as the last debug line.
		Assert.Equal("Arena3D", Application.loadedLevelName);
		Assert.Equal(3, NumGoalsToWinManager.numGoalsToWin);
		Assert.Contains(ArenaManager.arenaName, InputSurrogate.Instance.arenaNames);
		Assert.Equal("Ann", PlayerSelectionManager_V2.players.Single().account.name);
		Assert.EndsWith("\nLoad Scene", debugText.text);
		// The debug text mesh is held statically, so it is cleared to keep it from reaching later
		// tests.
		DBText.dbtextMesh = null;
	}
}
