/*
 * Builds the arena creator and its related scenes from code, drives them with key presses, then
 * checks the tile grid, the generated mesh and elements, and the strings stored under
 * "NumCustomLevels" and "CustomLevel" plus an index. BuildCreator wires managers, menus, the arena
 * list and the tool grid under an inactive root and then activates it, so the creator starts with
 * every field set; Menu records each row in rows by menu and script name for Row<T>. Spawner
 * builds the custom arena object used by the creator, the level preview and a match. SeedArenas
 * stores two arenas generated once, and the constructor resets static creator state between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using TT = ArenaTile.TileType;

public class ArenaCreatorTests : EngineTest
{
    /// <summary>
    /// Set by BuildCreator and read by the tests and helpers.
    /// </summary>
    ArenaCreatorManager manager;
    ArenaCreatorMenuManager menus;
    /// <summary>
    /// Menu rows keyed as menu name, a dot and the script name without its prefix, for example
    /// "Save.ArenaName" for the ArenaCreatorArenaName row of the Save menu.
    /// </summary>
    readonly Dictionary<string, GameObject> rows = new Dictionary<string, GameObject>();
    /// <summary>
    /// Four backgrounds shared by the spawner and the background tool; an arena's gradient picks
    /// one, so tests compare the sky's texture by reference.
    /// </summary>
    static readonly Texture2D[] backgrounds = { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) };

    public ArenaCreatorTests()
    {
        // Static state such as the current arena, the coming-from-creator flag and the
        // last-used-keyboard flag would otherwise carry over from the previous test.
        Boot.CreatePersistentObjects();
        MatchScene.Defaults();
        ArenaCreatorManager.currentArena = null;
        ArenaCreatorManager.comingFromArenaCreator = false;
        ArenaCreatorInputs.lastUsedKeyboard = false;
        ProfileManager.playingWithoutSaving = false;
    }

    static Material Mat() => new Material(Shader.Find("Diffuse"));

    /// <summary>
    /// An object with a renderer and its own material, for parts whose material or texture a test
    /// reads.
    /// </summary>
    static GameObject Shown(string name, GameObject parent)
    {
        GameObject made = Make(name, parent);
        made.AddComponent<MeshRenderer>().sharedMaterial = Mat();
        return made;
    }

    // The custom arena object: MeshBuilder, a renderer with 24 materials, prop, element and collider prefabs.
    static CustomArenaSpawner Spawner(GameObject parent)
    {
        GameObject arena = Make("CustomArena", parent);
        arena.AddComponent<MeshFilter>();
        // 24 materials: for each of the 12 colours c, submesh c holds ground faces and submesh 12
        // + c wall faces.
        arena.AddComponent<MeshRenderer>().sharedMaterials = Enumerable.Range(0, 24).Select(i => Mat()).ToArray();
        CustomArenaSpawner spawner = arena.AddComponent<CustomArenaSpawner>();
        spawner.meshBuilder = arena.AddComponent<MeshBuilder>();
        // Colour i is (i / 12, 0.5, 1 - i / 12); the creator manager and the colour tool use this
        // same array.
        spawner.tileColors = Enumerable.Range(0, 12).Select(i => new Color(i / 12f, 0.5f, 1 - i / 12f)).ToArray();
        spawner.elements = new List<GameObject>();
        spawner.backgroundObject = Shown("Sky", parent);
        spawner.backgroundTextures = backgrounds;
        // Every public field whose name ends in "Prefab" gets an empty prefab named without that
        // suffix, so boxColliderPrefab becomes "boxCollider".
        foreach (var field in typeof(CustomArenaSpawner).GetFields().Where(f => f.Name.EndsWith("Prefab")))
            field.SetValue(spawner, Host.CreatePrefab(field.Name.Replace("Prefab", "")));
        // Only the two collider prefabs get a BoxCollider2D, which the collider test later finds
        // by layer.
        spawner.boxColliderPrefab.AddComponent<BoxCollider2D>();
        spawner.angledColliderPrefab.AddComponent<BoxCollider2D>();
        return spawner;
    }

    static ArenaCreatorMenuElement Element(GameObject row)
    {
        ArenaCreatorMenuElement element = row.AddComponent<ArenaCreatorMenuElement>();
        // The title TextMesh is on the row itself; Listed reads it for arena list entries.
        element.elementTitleText = row.AddComponent<TextMesh>();
        element.selectedColor = Color.white;
        element.deselectedColor = Color.gray;
        return element;
    }

    ArenaCreatorMenu Menu(GameObject parent, string name, params System.Type[] scripts)
    {
        ArenaCreatorMenu menu = Make(name, parent).AddComponent<ArenaCreatorMenu>();
        // No child menus; each script in order becomes one row, named after the menu and the
        // script with "ArenaCreator" dropped, for example "File.OpenSaveMenu".
        menu.childMenus = new ArenaCreatorMenu[0];
        ArenaCreatorMenuElement previous = null;
        foreach (System.Type script in scripts)
        {
            GameObject row = Make(name + "." + script.Name.Replace("ArenaCreator", ""), menu.gameObject);
            rows[row.name] = row;
            ArenaCreatorMenuElement element = Element(row);
            row.AddComponent(script);
            // The first row is where the menu opens; each later row hangs below the one before.
            if (previous == null)
                menu.startingElement = element;
            else
            {
                previous.elementBelow = element;
                element.elementAbove = previous;
            }
            previous = element;
        }
        // The last row's below wraps to the first, so moving up from the opening row reaches the
        // last, as Quit is reached from New Arena. A menu with no scripts keeps a null
        // startingElement.
        if (previous != null)
        {
            previous.elementBelow = menu.startingElement;
            menu.startingElement.elementAbove = previous;
        }
        return menu;
    }

    static GameObject Arrow(GameObject parent) => Make("Arrow", parent).AddComponent<PlayerBox_ScrollArrow>().gameObject;

    /// <summary>
    /// Throws KeyNotFoundException for a row the current BuildCreator did not make.
    /// </summary>
    T Row<T>(string name) where T : Component => rows[name].GetComponent<T>();

    // The ArenaCreator scene as its inspector would hold it; Start builds or keeps currentArena.
    void BuildCreator()
    {
        // Clearing rows lets a test build the creator a second time with fresh row entries.
        rows.Clear();
        GameObject root = Make("ArenaCreator");
        // The root stays inactive until everything is wired, so no component wakes with fields
        // missing.
        root.SetActive(false);
        GameObject m = Make("Manager", root);
        ArenaCreatorInputs inputs = m.AddComponent<ArenaCreatorInputs>();
        inputs.controllerIcons = new GameObject[0];
        inputs.keyboardIcons = new GameObject[0];
        manager = m.AddComponent<ArenaCreatorManager>();
        m.AddComponent<ArenaCreatorGlobal>().arenaCreatorManagerAssigner = manager;
        manager.inputs = inputs;
        manager.menuManager = menus = m.AddComponent<ArenaCreatorMenuManager>();
        menus.currentElements = new List<ArenaCreatorMenuElement>();
        manager.cursorControl = m.AddComponent<ArenaCursorControl>();
        manager.cursorControl.cursorObject = Shown("Cursor", root);
        manager.cursorControl.coordinateText = Make("Coordinates", root).AddComponent<TextMesh>();
        manager.brushManager = m.AddComponent<BrushManager>();
        // The brush starts as white ground; its type and colour change through the tool menu.
        manager.brushManager.currentBrush = new ArenaTile(ArenaTile.TileType.GROUND, ArenaTile.TileColor.WHITE, 0);
        manager.saveLoad = m.AddComponent<ArenaCreatorSaveLoad>();
        manager.textMeshWidth = m.AddComponent<TextMeshWidth>();
        ArenaCreatorCamera cam = manager.cameraControl = m.AddComponent<ArenaCreatorCamera>();
        cam.camTarget = Make("CameraTarget", root);
        cam.controls = Make("Controls", root);
        cam.cam = Make("Camera", root).AddComponent<Camera>();
        cam.cursorCam = Make("CursorCamera", root).AddComponent<Camera>();
        manager.currentCreatorState = ArenaCreatorManager.CreatorState.BRUSH;
        manager.arenaSpawner = Spawner(root);
        manager.tileColors = manager.arenaSpawner.tileColors;
        // One data entry for each of the 13 tile types, cast in enum order from 0.
        manager.tileData = Enumerable.Range(0, 13).Select(i => new ArenaTileData { tileType = (ArenaTile.TileType)i, tileMesh = new Mesh(), tileMaterialTransparent = Mat(), useColorOnPrimary = true }).ToArray();
        GameObject ghost = Shown("Ghost", root);
        ghost.AddComponent<MeshFilter>();
        ghost.AddComponent<ArenaCreatorCursorGhost>();
        Make("Underline", root).AddComponent<ArenaCreatorMenuUnderline>().lineMesh = Make("Line", root);
        Make("AccountManager", root).AddComponent<AccountManager>();

        GameObject ui = Make("Menus", root);
        // File rows from the top: New Arena, Load, Save, Test, Quit; sequences such as Escape, S,
        // S, Space rely on this order to reach Save.
        menus.fileMenu = Menu(ui, "File", typeof(ArenaCreatorNewArena), typeof(ArenaCreatorOpenLoadMenu), typeof(ArenaCreatorOpenSaveMenu), typeof(ArenaCreatorTest), typeof(ArenaCreatorQuit));
        menus.newArenaMenu = Menu(ui, "New", typeof(ArenaCreatorNewArenaYes), typeof(ArenaCreatorNewArenaNo));
        menus.loadMenu = Menu(ui, "Load");
        // Options for an arena picked in the load list, in order: Load, Duplicate, Delete.
        menus.fileOptionsMenu = Menu(ui, "Options", typeof(ArenaCreatorOpenLoadConfirmMenu), typeof(ArenaCreatorDuplicateArena), typeof(ArenaCreatorDeleteMenu));
        menus.confirmLoadMenu = Menu(ui, "ConfirmLoad", typeof(ArenaCreatorLoadArenaYes), typeof(ArenaCreatorLoadArenaNo));
        // The delete confirmation uses ArenaCreatorLoadArenaNo as its own No row.
        menus.confirmDeleteMenu = Menu(ui, "ConfirmDelete", typeof(ArenaCreatorDeleteArenaYes), typeof(ArenaCreatorLoadArenaNo));
        // Save rows in order: name, tagline, difficulty, players, publish, confirm;
        // SaveThroughMenu moves down through them in this order.
        menus.saveMenu = Menu(ui, "Save", typeof(ArenaCreatorArenaName), typeof(ArenaCreatorArenaTagline), typeof(ArenaCreatorArenaDifficulty), typeof(ArenaCreatorArenaNumPlayers), typeof(ArenaCreatorArenaPublishToggle), typeof(ArenaCreatorConfirmAndSave));
        menus.overwriteArenaMenu = Menu(ui, "Overwrite", typeof(ArenaCreatorOverwriteArenaYes), typeof(ArenaCreatorOverwriteArenaNo));
        menus.quitMenu = Menu(ui, "Quit", typeof(ArenaCreatorQuitYes), typeof(ArenaCreatorQuitNo));
        menus.toolSelectionMenu = Menu(ui, "Tools");

        // One list object shared by the menu manager, the creator manager and the load menu.
        ArenaCreatorArenaList list = menus.arenaList = manager.arenaList = menus.loadMenu.arenaListObject = Make("List", menus.loadMenu.gameObject).AddComponent<ArenaCreatorArenaList>();
        list.listElements = new List<ArenaCreatorMenuElement>();
        list.noArenasMessage = Make("NoArenas", list.gameObject);
        list.listElementPrefab = Host.CreatePrefab("ArenaListElement");
        // List entries are copies of this prefab, each a menu element whose title is an arena
        // name.
        Element(list.listElementPrefab);
        list.listElementPrefab.AddComponent<ArenaCreatorArenaListElement>();

        // Each text row writes into the TextMesh on its own row object.
        Row<ArenaCreatorArenaName>("Save.ArenaName").arenaNameText = Row<TextMesh>("Save.ArenaName");
        Row<ArenaCreatorArenaTagline>("Save.ArenaTagline").arenaTaglineText = Row<TextMesh>("Save.ArenaTagline");
        ArenaCreatorArenaDifficulty stars = Row<ArenaCreatorArenaDifficulty>("Save.ArenaDifficulty");
        stars.stars = Enumerable.Range(0, 3).Select(i => Shown("Star", stars.gameObject).GetComponent<Renderer>()).ToArray();
        stars.leftArrow = Arrow(stars.gameObject);
        stars.rightArrow = Arrow(stars.gameObject);
        ArenaCreatorArenaNumPlayers players = Row<ArenaCreatorArenaNumPlayers>("Save.ArenaNumPlayers");
        players.numPlayersText = Make("Players", players.gameObject).AddComponent<TextMesh>();
        players.leftArrow = Arrow(players.gameObject);
        players.rightArrow = Arrow(players.gameObject);
        Row<ArenaCreatorArenaPublishToggle>("Save.ArenaPublishToggle").checkboxObject = Shown("Checkbox", rows["Save.ArenaPublishToggle"]);
        // The Save row is handed the five save rows; in the overwrite step Save is reopened and
        // confirmed without typing and still meets the stored name.
        ArenaCreatorOpenSaveMenu openSave = Row<ArenaCreatorOpenSaveMenu>("File.OpenSaveMenu");
        openSave.arenaNameScript = Row<ArenaCreatorArenaName>("Save.ArenaName");
        openSave.arenaTaglineScript = Row<ArenaCreatorArenaTagline>("Save.ArenaTagline");
        openSave.arenaDifficultyScript = stars;
        openSave.numPlayersScript = players;
        openSave.publishScript = Row<ArenaCreatorArenaPublishToggle>("Save.ArenaPublishToggle");
        GameObject loader = Make("SceneLoader", root);
        // The loader stays inactive; Quit's Yes row is given it, and the quit test expects
        // "LoadMainMenu" afterwards.
        loader.SetActive(false);
        loader.AddComponent<LoadLevelImmediately>().levelName = "LoadMainMenu";
        Row<ArenaCreatorQuitYes>("Quit.QuitYes").sceneLoader = loader;

        GameObject tools = menus.toolSelectionMenu.gameObject;
        ArenaCreatorToolSelectionMenu toolMenu = manager.toolSelectionMenu = tools.AddComponent<ArenaCreatorToolSelectionMenu>();
        toolMenu.currentToolGraphic = Shown("ToolGraphic", tools);
        toolMenu.currentToolText = Make("ToolText", tools).AddComponent<TextMesh>();
        var grid = new List<ArenaCreatorToolSelectionObject>();
        // Six tools in ring order: ground, wall, angled ground, spike, goal, spawn. Three steps
        // right from ground reach spike, and one step left from ground wraps to spawn.
        foreach (var (type, key) in new[] { (TT.GROUND, "arena_ground"), (TT.WALL, "arena_wall"), (TT.ANGLEGROUND, "arena_angledGround"), (TT.SPIKE, "arena_spike"), (TT.GOAL1, "arena_goal"), (TT.SPAWN1, "arena_spawn") })
        {
            GameObject tool = Shown(key, tools);
            ArenaCreatorToolGridObject gridObject = tool.AddComponent<ArenaCreatorToolGridObject>();
            gridObject.type = type;
            gridObject.toolName = key;
            gridObject.outlineObject = Make("Outline", tool);
            grid.Add(tool.AddComponent<ArenaCreatorToolSelectionObject>());
        }
        ArenaCreatorColorSelection colour = Shown("Colour", tools).AddComponent<ArenaCreatorColorSelection>();
        colour.tileColors = (ArenaTile.TileColor[])Enum.GetValues(typeof(ArenaTile.TileColor));
        colour.colors = manager.tileColors;
        colour.underlineObject = Make("Underline", colour.gameObject);
        colour.icon = Shown("Icon", colour.gameObject);
        ArenaCreatorBackgroundSelection background = Shown("Background", tools).AddComponent<ArenaCreatorBackgroundSelection>();
        background.backgroundTextures = backgrounds;
        background.underlineObject = Make("Underline", background.gameObject);
        background.icon = Shown("Icon", background.gameObject);
        background.skyBackground = manager.arenaSpawner.backgroundObject;
        ArenaCreatorToolSelectionObject colourTool = colour.gameObject.AddComponent<ArenaCreatorToolSelectionObject>();
        ArenaCreatorToolSelectionObject backgroundTool = background.gameObject.AddComponent<ArenaCreatorToolSelectionObject>();
        // Left and right wrap within the six tools; every tool has the background row above and
        // the colour row below.
        for (int i = 0; i < grid.Count; i++)
        {
            grid[i].elementLeft = grid[(i + grid.Count - 1) % grid.Count];
            grid[i].elementRight = grid[(i + 1) % grid.Count];
            grid[i].elementAbove = backgroundTool;
            grid[i].elementBelow = colourTool;
        }
        // Sideways links on the colour and background rows point at themselves; the tests use left
        // and right there to change colour and background. Going down from a tool passes colour,
        // then background, then back to the first tool.
        colourTool.elementLeft = colourTool.elementRight = colourTool;
        backgroundTool.elementLeft = backgroundTool.elementRight = backgroundTool;
        colourTool.elementAbove = backgroundTool.elementBelow = grid[0];
        colourTool.elementBelow = backgroundTool;
        backgroundTool.elementAbove = colourTool;
        // Ground is both selected and highlighted when the tool menu first opens.
        toolMenu.selectedObject = toolMenu.highlightedObject = grid[0];

        root.SetActive(true);
        // One frame after activation lets Start run before the first key press.
        Host.Frame();
    }

    static void Keys(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
            Press(key);
    }

    static void Write(string text)
    {
        foreach (char c in text)
        {
            // Shift is held for capitals only; digits map from Alpha0 and letters from KeyCode.A,
            // so '2' is Alpha2 and 'M' is Shift with M.
            HostInput.SetKey(KeyCode.LeftShift, char.IsUpper(c));
            Press(c == ' ' ? KeyCode.Space : char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0') : KeyCode.A + (char.ToLower(c) - 'a'));
        }
        HostInput.SetKey(KeyCode.LeftShift, false);
    }

    // Clears a text row, types, tries a ';' (not taken) and confirms.
    static void Retype(string text)
    {
        Press(KeyCode.Space);
        // Twenty backspaces clear earlier text up to that length, such as the 17-character default
        // tagline "This is a tagline".
        for (int i = 0; i < 20; i++)
            Press(KeyCode.Backspace);
        Write(text);
        // Stored arena fields are split on ';', as the save test does, so a taken ';' would show
        // up as an extra field.
        Press((KeyCode)59);
        Press(KeyCode.Escape);
    }

    // File menu > Save Arena: name, tagline, stars, players (steps of +2), publish, confirm.
    void SaveThroughMenu(string name, string tagline, int stars, int playerSteps, bool publish)
    {
        // Escape opens File on New Arena; two steps down reach Save.
        Keys(KeyCode.Escape, KeyCode.S, KeyCode.S, KeyCode.Space);
        Assert.Same(menus.saveMenu, menus.currentMenu);
        Retype(name);
        Press(KeyCode.S);
        Retype(tagline);
        Press(KeyCode.S);
        // Each D adds one star; on the players row each D adds 2, so one step turns the default 2
        // to 4 players into 4 to 6.
        for (int i = 0; i < stars; i++)
            Press(KeyCode.D);
        Press(KeyCode.S);
        for (int i = 0; i < playerSteps; i++)
            Press(KeyCode.D);
        Press(KeyCode.S);
        // Space toggles publishing only when asked; a new arena starts unpublished.
        if (publish)
            Press(KeyCode.Space);
        // Down to the confirm row, and Space saves.
        Keys(KeyCode.S, KeyCode.Space);
    }

    /// <summary>
    /// Indexes the current arena's 100×100 grid as [x, y]; the middle tile is [50, 50], shown as
    /// (0, 0).
    /// </summary>
    static ArenaTile Tile(int x, int y) => ArenaCreatorManager.currentArena.tileArray[x, y];

    static TT Kind(int x, int y) => Tile(x, y).type;

    DataManager Data => DataManager.Instance;

    /// <summary>
    /// Vertex count of the arena mesh, used to see that painting rebuilt it.
    /// </summary>
    int Vertices => manager.arenaSpawner.GetComponent<MeshFilter>().mesh.vertices.Length;

    [Fact]
    public void TheCreatorOpensOnABlankArenaNumberedAfterTheSavedOnes()
    {
        // Two arenas are already counted, so the new arena gets index 2 and the name "Arena 2".
        Data.SetString("NumCustomLevels", "2");
        BuildCreator();
        CustomArena arena = ArenaCreatorManager.currentArena;
        Assert.Equal(100, arena.tileArray.GetLength(0));
        Assert.Equal("Arena 2", arena.arenaName);
        Assert.Equal((2, 4, false, 2), (arena.minPlayers, arena.maxPlayers, arena.published, arena.arenaIndex));
        Assert.Equal(TT.GROUND, Kind(50, 50));
        // Of the 10000 tiles only the middle ground tile is set; the other 9999 are empty.
        Assert.Equal(9999, Enumerable.Range(0, 10000).Count(i => Kind(i / 100, i % 100) == TT.EMPTY));
        Assert.True(Vertices > 0);
        Assert.Equal((50, 50), (manager.cursorControl.xPos, manager.cursorControl.yPos));
        // Coordinates are shown relative to the middle, so the cursor at (50, 50) reads (0, 0).
        Assert.Equal("(0, 0)", manager.cursorControl.coordinateText.text);

        // New Arena asks first; No keeps the arena, Yes replaces it and puts the cursor back in the middle.
        Keys(KeyCode.D, KeyCode.Space, KeyCode.Space);
        // The line above painted a one-tile ground box at (51, 50); here New Arena is opened, and
        // No, one row down, returns to File.
        Keys(KeyCode.Escape, KeyCode.Space, KeyCode.S, KeyCode.Space);
        Assert.Same(menus.fileMenu, menus.currentMenu);
        Assert.Same(arena, ArenaCreatorManager.currentArena);
        Assert.Equal(TT.GROUND, Kind(51, 50));
        // New Arena again and Yes: the menus close and a fresh arena replaces the painted one.
        Keys(KeyCode.Space, KeyCode.Space);
        Assert.Null(menus.currentMenu);
        Assert.Empty(menus.currentElements);
        Assert.NotSame(arena, ArenaCreatorManager.currentArena);
        Assert.Equal(TT.EMPTY, Kind(51, 50));
        Assert.Equal(TT.GROUND, Kind(50, 50));
        Assert.Equal(50, manager.cursorControl.xPos);
    }

    [Fact]
    public void BrushBoxFillBoxDeleteAndRotateChangeTheGrid()
    {
        BuildCreator();
        // Vertex count of the arena with only its middle tile, for comparison after painting.
        int blank = Vertices;
        ArenaCursorControl cursor = manager.cursorControl;

        // Ground opens a box; its corner goes left and down of the cursor and the fill covers the sorted span.
        Keys(KeyCode.Space, KeyCode.A, KeyCode.A, KeyCode.S);
        // Space opened the box at (50, 50), and two lefts and one down moved its corner to (48,
        // 49), shown as (-2, -1).
        Assert.Equal(ArenaCreatorManager.CreatorState.BRUSHBOX, manager.currentCreatorState);
        Assert.Equal("(-2, -1)", cursor.coordinateText.text);
        // Space fills x 48 to 50 and y 49 to 50 whichever way the corner went, and the cursor
        // stays at the corner.
        Press(KeyCode.Space);
        Assert.Equal(ArenaCreatorManager.CreatorState.BRUSH, manager.currentCreatorState);
        for (int x = 48; x <= 50; x++)
            for (int y = 49; y <= 50; y++)
                Assert.Equal(TT.GROUND, Kind(x, y));
        Assert.Equal((TT.EMPTY, TT.EMPTY, TT.EMPTY), (Kind(47, 50), Kind(51, 50), Kind(48, 51)));
        Assert.True(Vertices > blank);
        Assert.Equal((48, 49), (cursor.xPos, cursor.yPos));

        // B leaves a fill box unpainted and X a delete box; a delete box clears its span, but the centre stays ground.
        Keys(KeyCode.Space, KeyCode.S, KeyCode.Delete);
        // The line above opened a box at (48, 49), moved to (48, 48) and cancelled with Delete, so
        // (48, 48) stays empty and the state returns to BRUSH.
        Assert.Equal((TT.EMPTY, 48, ArenaCreatorManager.CreatorState.BRUSH), (Kind(48, 48), cursor.yPos, manager.currentCreatorState));
        // Delete from the brush opens a delete box; X_ALL cancels it and the ground at (48, 49)
        // stays.
        Keys(KeyCode.Delete, KeyCode.W);
        PressButton("X_ALL");
        Assert.Equal((TT.GROUND, 49, ArenaCreatorManager.CreatorState.BRUSH), (Kind(48, 49), cursor.yPos, manager.currentCreatorState));
        // A delete box from (48, 49) to (50, 50), confirmed with Space, clears that span except
        // the middle tile (50, 50).
        Keys(KeyCode.Delete, KeyCode.D, KeyCode.D, KeyCode.W, KeyCode.Space);
        Assert.Equal((TT.EMPTY, TT.EMPTY, TT.GROUND), (Kind(48, 49), Kind(49, 50), Kind(50, 50)));
        Assert.Equal((50, 50), (cursor.xPos, cursor.yPos));
        // One step right, to (51, 50), where the angled pieces start.
        Press(KeyCode.D);

        // An angled brush turns with R (right, down, left) and is placed one tile at a time; a plain one is forced back to right.
        Keys(KeyCode.Tab, KeyCode.D, KeyCode.D, KeyCode.Space, KeyCode.Tab);
        Assert.Equal(TT.ANGLEGROUND, manager.brushManager.currentBrush.type);
        // One R before (51, 50) gives DOWN, one more before (52, 50) gives LEFT, and two more
        // before (53, 50) come back to RIGHT; each Space places a single tile.
        Keys(KeyCode.R, KeyCode.Space, KeyCode.D, KeyCode.R, KeyCode.Space, KeyCode.D, KeyCode.R, KeyCode.R, KeyCode.Space);
        Assert.Equal((TT.ANGLEGROUND, ArenaTile.Direction.DOWN), (Kind(51, 50), Tile(51, 50).direction));
        Assert.Equal(ArenaTile.Direction.LEFT, Tile(52, 50).direction);
        Assert.Equal(ArenaTile.Direction.RIGHT, Tile(53, 50).direction);
        Assert.Equal(ArenaCreatorManager.CreatorState.BRUSH, manager.currentCreatorState);

        // The cursor stops five tiles from the edge.
        HostInput.SetKey(KeyCode.A, true);
        HostInput.SetKey(KeyCode.S, true);
        // Five seconds of holding left and down end at (5, 5), which is 45 tiles left of and below
        // the middle.
        Host.RunSeconds(5);
        HostInput.Clear();
        Assert.Equal((5, 5, "(-45, -45)"), (cursor.xPos, cursor.yPos, cursor.coordinateText.text));

        // A held arrow key zooms for as long as it is held, 8 units a second.
        HostInput.SetKey(KeyCode.DownArrow, true);
        Host.RunSeconds(0.5f);
        HostInput.Clear();
        // Half a second at 8 units a second adds 4, and the expected size is 9 to one decimal
        // place.
        Assert.Equal(9, manager.cameraControl.cam.orthographicSize, 1);

        // Letting go just as the repeat gap runs out still resets it: a new hold steps twice in a quarter second.
        HostInput.SetKey(KeyCode.D, true);
        Host.RunSeconds(1);
        // Waits frame by frame until the hold timer runs out, so the key is released on exactly
        // that frame.
        while (manager.inputs.moveHoldTimer > 0)
            Host.Frame();
        HostInput.Clear();
        Host.Frame();
        int from = cursor.xPos;
        HostInput.SetKey(KeyCode.D, true);
        Host.RunSeconds(0.25f);
        HostInput.Clear();
        Assert.Equal(from + 2, cursor.xPos);
    }

    [Fact]
    public void TheToolMenuSetsBrushTypeColourAndBackground()
    {
        BuildCreator();
        // Tab opens the tool menu on ground; three steps right reach spike, and Space picks it
        // while the menu stays open.
        Keys(KeyCode.Tab, KeyCode.D, KeyCode.D, KeyCode.D, KeyCode.Space);
        Assert.Same(menus.toolSelectionMenu, menus.currentMenu);
        Assert.Equal(TT.SPIKE, manager.brushManager.currentBrush.type);
        Assert.Equal("Spike", manager.toolSelectionMenu.currentToolText.text);
        Assert.Equal(50, manager.cursorControl.xPos);

        // Colour and background wrap at both ends; the background is the arena's and shows on the sky.
        Keys(KeyCode.S, KeyCode.D, KeyCode.D, KeyCode.A, KeyCode.A, KeyCode.A);
        // Down to colour, then a net one step left from white, which the test expects to be BROWN.
        Assert.Equal(ArenaTile.TileColor.BROWN, manager.brushManager.currentBrush.color);
        // Down to background and three steps right; the test expects gradient 0 and backgrounds[0]
        // on the sky.
        Keys(KeyCode.S, KeyCode.D, KeyCode.D, KeyCode.D);
        Assert.Equal(0, ArenaCreatorManager.currentArena.gradient);
        Assert.Same(backgrounds[0], manager.arenaSpawner.backgroundObject.GetComponent<Renderer>().material.mainTexture);
        // Tab closes the tool menu.
        Press(KeyCode.Tab);
        Assert.Null(menus.currentMenu);

        // The spike at (51, 50) gets one element at x = 51 - 50 = 1, z 0.45.
        Keys(KeyCode.D, KeyCode.Space);
        Assert.Equal((TT.SPIKE, ArenaTile.TileColor.BROWN), (Kind(51, 50), Tile(51, 50).color));
        Assert.Single(manager.arenaSpawner.elements);
        Assert.Equal(new Vector3(1, 0, 0.45f), manager.arenaSpawner.elements[0].transform.position);
    }

    [Fact]
    public void SavingStoresOneStringPerArenaAndAnExistingNameAsksToOverwrite()
    {
        BuildCreator();
        // A one-tile ground box at (51, 50) before the first save.
        Keys(KeyCode.D, KeyCode.Space, KeyCode.Space);
        // Two stars, one players step of +2, published.
        SaveThroughMenu("Pit Stop", "Mind the Gap 2 times a day", 2, 1, true);
        Assert.Same(menus.fileMenu, menus.currentMenu);
        Press(KeyCode.Escape);
        Assert.Null(menus.currentMenu);
        // One arena is counted and stored in slot 0.
        Assert.Equal("1", Data.GetString("NumCustomLevels", ""));
        string[] fields = Data.GetString("CustomLevel0", "").Split(';');
        // Header fields: size 100, the name, the tagline cut to its first 20 characters ("Mind the
        // Gap 2 times"), 1 for published, players 4 and 6 after the +2 step, index 0, and two more
        // fields.
        Assert.Equal(new[] { "100", "Pit Stop", "Mind the Gap 2 times", "1", "4", "6", "0", "2", "1" }, fields.Take(9));
        // Then three 10000-character strings, one character per tile at position x * 100 + y.
        Assert.Equal(new[] { 10000, 10000, 10000 }, fields.Skip(9).Select(f => f.Length));
        // Each value v is written as the character '!' + v: tile (51, 50) at 51 * 100 + 50 is
        // ground, '"', and tile (0, 0) is empty, '!'.
        Assert.Equal(("\"", "!"), (fields[9].Substring(51 * 100 + 50, 1), fields[9].Substring(0, 1)));
        // The save blade's loading graphic spins during the save and has stopped four seconds
        // later.
        Assert.True(ProfileManager.Instance.saveBlade.loadingGraphic.GetComponent<spin>().enabled);
        Host.RunSeconds(4);
        Assert.False(ProfileManager.Instance.saveBlade.loadingGraphic.GetComponent<spin>().enabled);

        // Same name: the prompt; No goes back to the save menu, Yes replaces the stored arena.
        Keys(KeyCode.D, KeyCode.Space, KeyCode.Space);
        // The line above painted (52, 50). Save is reopened and confirmed without typing; the name
        // is still Pit Stop, so the overwrite prompt opens.
        Keys(KeyCode.Escape, KeyCode.S, KeyCode.S, KeyCode.Space, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.Space);
        Assert.Same(menus.overwriteArenaMenu, menus.currentMenu);
        // Down to No and Space: back in the save menu, from where two Spaces confirm and then
        // answer Yes.
        Keys(KeyCode.S, KeyCode.Space);
        Assert.Same(menus.saveMenu, menus.currentMenu);
        // The stored arena is replaced, and no slot is added.
        Keys(KeyCode.Space, KeyCode.Space);
        Assert.Null(menus.currentMenu);
        Assert.Empty(menus.currentElements);
        Assert.Equal("1", Data.GetString("NumCustomLevels", ""));
        Assert.Equal(TT.GROUND, manager.saveLoad.LoadArena(0).tileArray[52, 50].type);

        // A new arena under a new name takes the next slot.
        Keys(KeyCode.Escape, KeyCode.Space, KeyCode.Space, KeyCode.Tab, KeyCode.D, KeyCode.Space, KeyCode.Tab, KeyCode.W, KeyCode.Space, KeyCode.Space);
        // The line above made a new arena, picked wall (one right in the tools) and painted a
        // one-tile wall at (50, 51). It is saved with an empty tagline, no stars, no player steps,
        // unpublished.
        SaveThroughMenu("Ring", "", 0, 0, false);
        Press(KeyCode.Escape);
        Assert.Equal("2", Data.GetString("NumCustomLevels", ""));

        // After Restart a fresh DataManager and ArenaCreatorSaveLoad read both arenas back.
        Restart();
        DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
        ArenaCreatorSaveLoad saveLoad = new GameObject("SaveLoad").AddComponent<ArenaCreatorSaveLoad>();
        Assert.Equal("2", data.GetString("NumCustomLevels", ""));
        CustomArena first = saveLoad.LoadArena(0), second = saveLoad.LoadArena(1);
        Assert.Equal(("Pit Stop", true, 0, TT.GROUND), (first.arenaName, first.published, first.arenaIndex, first.tileArray[52, 50].type));
        Assert.Equal(("Ring", "", false, 1, TT.WALL), (second.arenaName, second.arenaTagline, second.published, second.arenaIndex, second.tileArray[50, 51].type));
    }

    static CustomArena Blank(string name, bool published, params (int x, int y, TT type)[] tiles)
    {
        // CustomArena(100, 0) gives a 100×100 grid with index 0; every tile is set to empty white
        // before the listed types are written over.
        CustomArena arena = new CustomArena(100, 0) { arenaName = name, published = published };
        for (int i = 0; i < 10000; i++)
            arena.tileArray[i / 100, i % 100] = new ArenaTile(TT.EMPTY, ArenaTile.TileColor.WHITE, 0);
        foreach (var (x, y, type) in tiles)
            arena.tileArray[x, y].type = type;
        return arena;
    }

    // Two arenas as an earlier session's save leaves them (built once: a 100x100 string takes over a second).
    static readonly Lazy<string[]> stored = new Lazy<string[]>(() =>
    {
        // Alpha is published, with a wall and two spikes on row 50, tagline Bounce, three stars
        // and up to 8 players; Beta is unpublished, index 1, with one spike.
        CustomArena alpha = Blank("Alpha", true, (40, 50, TT.WALL), (45, 50, TT.SPIKE), (46, 50, TT.SPIKE));
        alpha.arenaTagline = "Bounce";
        alpha.difficulty = 3;
        alpha.maxPlayers = 8;
        CustomArena beta = Blank("Beta", false, (60, 50, TT.SPIKE));
        beta.arenaIndex = 1;
        return new[] { alpha.GenerateString(), beta.GenerateString() };
    });

    static void SeedArenas()
    {
        DataManager.Instance.SetString("CustomLevel0", stored.Value[0]);
        DataManager.Instance.SetString("CustomLevel1", stored.Value[1]);
        DataManager.Instance.SetString("NumCustomLevels", "2");
    }

    [Fact]
    public void AStoredArenaStringIsReadBackTileForTileOrRejected()
    {
        // A 3×3 arena with index 4 and no tagline set, so the default "This is a tagline" is
        // written.
        CustomArena small = new CustomArena(3, 4) { arenaName = "Tiny", published = true };
        for (int i = 0; i < 9; i++)
            small.tileArray[i / 3, i % 3] = new ArenaTile((TT)(i + 4), (ArenaTile.TileColor)i, 0, (ArenaTile.Direction)(i % 4));
        string text = small.GenerateString();
        // Header: size 3, name, default tagline, 1 for published, players 2 and 4, index 4, two
        // more fields. Each tile value v becomes '!' + v: types 4 to 12 read "%&'()*+,-", colours
        // 0 to 8 start at '!', and directions repeat every four.
        Assert.Equal("3;Tiny;This is a tagline;1;2;4;4;0;1;%&'()*+,-;!\"#$%&'();!\"#$!\"#$!", text);
        CustomArena read = new CustomArena(0, 0);
        read.InterpretString(text);
        Assert.True(Enumerable.Range(0, 9).All(i => read.tileArray[i / 3, i % 3].EqualTo(small.tileArray[i / 3, i % 3])));
        Assert.Equal(("Tiny", 4, true), (read.arenaName, read.arenaIndex, read.published));
        // A direction string of eight characters for nine tiles, and one ending in '%' (value 4),
        // are both expected to throw FormatException.
        Assert.Throws<FormatException>(() => read.InterpretString(text.Remove(text.Length - 1)));
        Assert.Throws<FormatException>(() => read.InterpretString(text.Remove(text.Length - 1) + "%"));
    }

    string[] Listed => menus.arenaList.listElements.Select(e => e.elementTitleText.text).ToArray();

    [Fact]
    public void TheLoadListLoadsDuplicatesAndDeletesSavedArenas()
    {
        SeedArenas();
        BuildCreator();
        // Escape, Down to Load and Space open the arena list.
        Keys(KeyCode.Escape, KeyCode.S, KeyCode.Space);
        Assert.Same(menus.loadMenu, menus.currentMenu);
        Assert.Equal(new[] { "Alpha", "Beta" }, Listed);
        Assert.False(menus.arenaList.noArenasMessage.activeSelf);

        // Beta: options, Load, No, Load, Yes.
        Keys(KeyCode.S, KeyCode.Space, KeyCode.Space, KeyCode.S, KeyCode.Space);
        // Down to Beta and Space opens its options; Load, then No on the confirmation, returns to
        // these options.
        Assert.Same(menus.fileOptionsMenu, menus.currentMenu);
        // Load and Yes: the menus close and Beta becomes the current arena with its one spike
        // element.
        Keys(KeyCode.Space, KeyCode.Space);
        Assert.Null(menus.currentMenu);
        Assert.Empty(menus.currentElements);
        Assert.Equal(("Beta", TT.SPIKE), (ArenaCreatorManager.currentArena.arenaName, Kind(60, 50)));
        Assert.Single(manager.arenaSpawner.elements);

        // Alpha: Duplicate saves "Alpha copy" in the next slot, then Delete closes the gap.
        Keys(KeyCode.Escape, KeyCode.S, KeyCode.Space, KeyCode.Space, KeyCode.S, KeyCode.Space);
        // The list opened on Alpha; its options, Down to Duplicate and Space store "Alpha copy" in
        // slot 2.
        Assert.Equal("3", Data.GetString("NumCustomLevels", ""));
        CustomArena copy = manager.saveLoad.LoadArena(2);
        Assert.Equal(("Alpha copy", 2, TT.WALL), (copy.arenaName, copy.arenaIndex, copy.tileArray[40, 50].type));
        // Down to Delete, Space opens the confirmation and Space answers Yes: Alpha is removed,
        // later arenas move down one slot and the load list returns.
        Keys(KeyCode.S, KeyCode.Space, KeyCode.Space);
        Assert.Same(menus.loadMenu, menus.currentMenu);
        Assert.Equal(new[] { "Beta", "Alpha copy" }, Listed);
        Assert.Equal("2", Data.GetString("NumCustomLevels", ""));
        // Each moved arena's own index field is rewritten to match its new slot.
        Assert.Equal(new[] { 0, 1 }, new[] { 0, 1 }.Select(i => manager.saveLoad.LoadArena(i).arenaIndex));

        // After Restart the persistent objects are made again and the stored strings are checked
        // directly.
        Restart();
        Boot.CreatePersistentObjects();
        Assert.Equal("2", Data.GetString("NumCustomLevels", ""));
        Assert.Equal(new[] { "Beta", "Alpha copy" }, new[] { 0, 1 }.Select(i => CustomArena.GetTitleFromString(Data.GetString("CustomLevel" + i, ""))));
        // The old last slot is removed rather than left behind.
        Assert.False(Data.HasKey("CustomLevel2"));

        // Deleting the last two leaves the "no arenas" note.
        BuildCreator();
        Keys(KeyCode.Escape, KeyCode.S, KeyCode.Space);
        // Each pass opens the first arena's options, moves down twice to Delete and answers Yes.
        for (int i = 0; i < 2; i++)
            Keys(KeyCode.Space, KeyCode.S, KeyCode.S, KeyCode.Space, KeyCode.Space);
        Assert.Empty(Listed);
        Assert.True(menus.arenaList.noArenasMessage.activeSelf);
        Assert.Equal("0", Data.GetString("NumCustomLevels", ""));
    }

    // The Arena3D prefab "Arenas/0000_Custom": a plain arena with a CustomArenaSpawner child.
    static GameManager BuildCustomMatch()
    {
        // The Arena from MatchScene.Arena gets a CustomArenaSpawner child before MatchScene.Build
        // builds the match.
        Arena prefab = MatchScene.Arena("0000_Custom");
        Spawner(prefab.gameObject);
        return MatchScene.Build();
    }

    [Fact]
    public void TestPlayHandsTheArenaToArena3DAndComesBackWithTheEdit()
    {
        BuildCreator();
        // Ground at (51, 50); two more rights to (53, 50); in the tool menu one step left from
        // ground wraps to spawn; Tab closes it and Space places the spawn.
        Keys(KeyCode.D, KeyCode.Space, KeyCode.Space, KeyCode.D, KeyCode.D, KeyCode.Tab, KeyCode.A, KeyCode.Space, KeyCode.Tab, KeyCode.Space);
        CustomArena edited = ArenaCreatorManager.currentArena;
        // File, then three rows down to Test.
        Keys(KeyCode.Escape, KeyCode.S, KeyCode.S, KeyCode.S, KeyCode.Space);
        Assert.Equal("Arena3D", scenes.Last());
        Assert.Equal("0000_Custom", ArenaManager.arenaName);
        // Keys held under 0.1 s don't count as keyboard use: the tester gets the any-controller -1, which the match now takes.
        PlayerData tester = Assert.Single(PlayerSelectionManager_V2.players);
        Assert.Equal((false, -1, 0), (tester.AI, tester.joystickNum, tester.team));
        Assert.Equal((GameModeManager.GameMode.SCORE, 99999999), (GameModeManager.gameMode, NumGoalsToWinManager.numGoalsToWin));
        Assert.True(ArenaCreatorManager.comingFromArenaCreator);
        Assert.Same(edited, ArenaCreatorManager.currentArena);

        GameManager game = BuildCustomMatch();
        Host.RunFrames(5);
        Assert.True(game.arenaCreator);
        CustomArenaSpawner built = game.currentArena.GetComponentInChildren<CustomArenaSpawner>();
        Assert.True(built.GetComponent<MeshFilter>().mesh.vertices.Length > 0);
        // The spawn tile at (53, 50) becomes an element under the first spawn point at x = 53 - 50
        // = 3, z 0; with no second spawn tile the second spawn point gets one at the origin.
        Assert.Contains(built.elements, e => e.transform.parent == game.currentArena.spawnPoints[0].transform && e.transform.position == new Vector3(3, 0, 0));
        Assert.Contains(built.elements, e => e.transform.parent == game.currentArena.spawnPoints[1].transform && e.transform.position == Vector3.zero);

        // Quitting from the pause menu loads ArenaCreator again, and the rebuilt creator still
        // holds the edited arena.
        new GameObject("PauseQuit").AddComponent<PauseMenuArenaCreatorQuit>().Activate();
        Host.Frame();
        Assert.Equal("ArenaCreator", scenes.Last());
        BuildCreator();
        Assert.Same(edited, ArenaCreatorManager.currentArena);
        Assert.Equal((TT.GROUND, TT.SPAWN1), (Kind(51, 50), Kind(53, 50)));
        Assert.True(Globals.inArenaCreator);
    }

    [Fact]
    public void QuitAsksThenLeavesKeepingTheArena()
    {
        BuildCreator();
        Keys(KeyCode.D, KeyCode.Space, KeyCode.Space);
        ArenaCreatorManager.comingFromArenaCreator = true; // as back from a test match
        // Up from New Arena wraps to Quit; Down to No and Space return to File.
        Keys(KeyCode.Escape, KeyCode.W, KeyCode.Space, KeyCode.S, KeyCode.Space);
        Assert.Same(menus.fileMenu, menus.currentMenu);
        Assert.True(Globals.inArenaCreator);
        // Quit and Yes activate the scene loader; both creator flags are cleared, and currentArena
        // is still the edited one.
        Keys(KeyCode.Space, KeyCode.Space);
        Assert.Equal("LoadMainMenu", scenes.Last());
        Assert.False(Globals.inArenaCreator || ArenaCreatorManager.comingFromArenaCreator);
        Assert.Equal(TT.GROUND, Kind(51, 50));
    }

    [Fact]
    public void TheSpawnerBuildsMeshElementsAndCollidersFromACustomArena()
    {
        GameObject holder = Make("GameManager");
        // The GameManager's holder stays inactive, so it serves only as Globals' game manager with
        // its currentArena and none of its own start-up runs.
        holder.SetActive(false);
        Arena arena = (Globals.gameManager = holder.AddComponent<GameManager>()).currentArena = Make("0000_Custom").AddComponent<Arena>();
        arena.goals0Parent = Make("Goals0", arena.gameObject);
        arena.goals1Parent = Make("Goals1", arena.gameObject);
        arena.goalNodes = new[] { Make("GoalNode0"), Make("GoalNode1") };
        arena.spawnPoints = new[] { Make("Spawn0"), Make("Spawn1") };
        CustomArenaSpawner spawner = Spawner(arena.gameObject);
        // Row 50 holds spikes at 45, a bumper at 46, a speed boost at 47 and goals at 41 and 58; a
        // spawn sits at (44, 48) and an angled tile at (60, 50).
        var tiles = new List<(int, int, TT)> { (45, 50, TT.SPIKE), (46, 50, TT.BUMPER), (47, 50, TT.SPEEDBOOST), (41, 50, TT.GOAL1), (58, 50, TT.GOAL2), (44, 48, TT.SPAWN1), (60, 50, TT.ANGLEGROUND) };
        // For x 40 to 59 a wall goes at y 55 and ground at y 45 to 54 wherever no other tile is
        // listed.
        for (int x = 40; x < 60; x++)
        {
            tiles.Add((x, 55, TT.WALL));
            for (int y = 45; y < 55; y++)
                if (!tiles.Any(t => t.Item1 == x && t.Item2 == y))
                    tiles.Add((x, y, TT.GROUND));
        }
        CustomArena custom = Blank("Field", true, tiles.ToArray());
        custom.gradient = 3;
        custom.tileArray[60, 50].direction = ArenaTile.Direction.UP;
        for (int x = 40; x < 60; x++)
            custom.tileArray[x, 55].color = ArenaTile.TileColor.RED;

        // The mesh, elements, colliders and background are built by direct calls in this order.
        spawner.SpawnMesh(custom);
        spawner.SpawnElements(custom);
        spawner.SpawnColliders(custom);
        spawner.AssignBackgroundColor(custom);

        // Ground faces go to submesh colour, wall faces (a wall stands on ground) also to 12 + colour.
        Mesh mesh = spawner.GetComponent<MeshFilter>().mesh;
        Assert.Equal(24, mesh.subMeshCount);
        // White ground fills submesh 0; the red walls fill 4 and 16 (12 + 4), the test taking red
        // as colour 4; with no white wall, submesh 12 stays empty.
        Assert.Equal((true, true, true, false), (mesh.GetTriangles(0).Length > 0, mesh.GetTriangles(4).Length > 0, mesh.GetTriangles(16).Length > 0, mesh.GetTriangles(12).Length > 0));
        // The wall material for colour 4 is that colour moved a quarter of the way to black.
        Assert.Equal(Color.Lerp(spawner.tileColors[4], Color.black, 0.25f), spawner.GetComponent<Renderer>().materials[16].color);

        // Goals under their team's parent with the goal node on them; no second spawn tile: a spawn at the origin.
        Assert.Equal(7, spawner.elements.Count);
        // Positions are tile minus 50: goal 1 at x 41 is -9, goal 2 at x 58 is 8, and the spawn at
        // (44, 48) is (-6, -2) with z 0.
        Assert.Equal(new Vector3(-9, 0, 0.45f), arena.goals0Parent.transform.GetChild(0).position);
        Assert.Equal(new Vector3(-9, 0, 0.45f), arena.goalNodes[0].transform.position);
        Assert.Equal(new Vector3(8, 0, 0.45f), arena.goals1Parent.transform.GetChild(0).position);
        Assert.Equal(new Vector3(-6, -2, 0), arena.spawnPoints[0].transform.GetChild(0).position);
        Assert.Equal(Vector3.zero, arena.spawnPoints[1].transform.GetChild(0).position);
        // Gradient 3 shows backgrounds[3].
        Assert.Same(backgrounds[3], spawner.backgroundObject.GetComponent<Renderer>().material.mainTexture);

        // One box per solid row, walls again on their layer, a forcefield ring, and the diagonal twice.
        ILookup<string, BoxCollider2D> colliders = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().ToLookup(b => LayerMask.LayerToName(b.gameObject.layer));
        // Colliders are grouped by layer name; 12 boxes are expected on Ground.
        Assert.Equal(12, colliders["Ground"].Count());
        // Row y 45 spans x 40 to 59: one 20×1 box centred at x 49.5 - 50 = -0.5 and y -5, at z
        // 0.5.
        Assert.Contains(colliders["Ground"], b => b.transform.position == new Vector3(-0.5f, -5, 0.5f) && b.size == new Vector2(20, 1));
        // The angled tile at (60, 50) is a box at x 10 turned 90 degrees; its second box, turned
        // 270, is on the Forcefield layer.
        Assert.Contains(colliders["Ground"], b => b.transform.position == new Vector3(10, 0, 0.5f) && Mathf.Approximately(b.transform.eulerAngles.z, 90));
        BoxCollider2D wall = Assert.Single(colliders["Wall"]);
        // The red wall row at y 55 gives the single Wall box at y 5, 20 wide like the ground rows.
        Assert.Equal((new Vector3(-0.5f, 5, 0.5f), new Vector2(20, 1)), (wall.transform.position, wall.size));
        // The forcefield box under row 45 lies one tile lower at y -6 and is 22 wide, one tile
        // past each end.
        Assert.Contains(colliders["Forcefield"], b => b.transform.position == new Vector3(-0.5f, -6, 0.5f) && b.size == new Vector2(22, 1));
        Assert.Contains(colliders["Forcefield"], b => b.transform.position == new Vector3(10, 0, 0.5f) && Mathf.Approximately(b.transform.eulerAngles.z, 270));
    }

    static GameObject Dummy(GameObject parent, string name, string level, string category, string tag)
    {
        GameObject made = Make(name, parent);
        ArenaDummy dummy = made.AddComponent<ArenaDummy>();
        dummy.levelName = level;
        dummy.categoryName = category;
        dummy.name_localizationTag = tag;
        // The description tag is the name tag plus "desc"; every dummy recommends "2 : 4" players.
        dummy.description_localizationTag = tag + "desc";
        dummy.reccomendedPlayers = "2 : 4";
        return made;
    }

    static T Labelled<T>(string name, GameObject parent) where T : Component
    {
        GameObject made = Make(name, parent);
        made.AddComponent<TextMesh>();
        return made.AddComponent<T>();
    }

    [Fact]
    public void PublishedArenasAreListedAsCustomRowsAndPlayable()
    {
        SeedArenas();
        // One human and one AI in the roster; the AI brings up the warning before play.
        MatchScene.Human("Ann", 0, 1);
        MatchScene.AI("Bot", 1);
        Application.LoadLevel("GameSelection");
        Host.Frame();

        // The GameSelection level page with one arena per category; LevelList.Start lists the levels.
        GameObject root = Make("GameSelection");
        root.SetActive(false);
        MenuManager menu = Make("MenuManager", root).AddComponent<MenuManager>();
        Make("MenuGlobals", root).AddComponent<MenuGlobals>().menuManagerAssigner = menu;
        Make("MenuControllers", root).AddComponent<MenuControllers>();
        menu.lightGreyColor = Color.white;
        menu.darkGreyColor = Color.gray;
        menu.customArenaSaveLoad = menu.gameObject.AddComponent<ArenaCreatorSaveLoad>();
        menu.textMeshWidth = menu.gameObject.AddComponent<TextMeshWidth>();
        menu.arenaDummyCamera = Make("DummyCamera", root);
        menu.arenaDummyCamera.AddComponent<Camera>();
        menu.guiColorChanger = Make("GUIColor", root).AddComponent<GUIColorChanger>();
        menu.guiColorChanger.objects = new GameObject[0];
        menu.taglineText = Make("Tagline", root).AddComponent<TextMesh>();
        menu.reccomendedPlayersText = Make("Players", root).AddComponent<TextMesh>();
        menu.difficultyText = Make("Difficulty", root).AddComponent<TextMesh>();
        // Three star objects under the difficulty text; child 2 is checked for the filled texture.
        for (int i = 0; i < 3; i++)
            Shown("Star", menu.difficultyText.gameObject);
        menu.filledStarTexture = new Texture2D(2, 2);
        menu.emptyStarTexture = new Texture2D(2, 2);
        menu.aiNotification = Make("AINotification", root);
        menu.noAIWarning = Make("NoAIWarning", root).AddComponent<NoAIWarning>();
        menu.noAIWarning.movementCurve = new AnimationCurve();
        MenuNavigator navigator = menu.menuNavigator = Make("Navigator", root).AddComponent<MenuNavigator>();
        navigator.selectionLine = Make("SelectionLine", root);
        navigator.GUISlider = Make("Slider", root);
        navigator.bButtonGraphic = Make("BButton", root);
        navigator.nextMenuSound = navigator.prevMenuSound = navigator.scrollSound = navigator.gameObject.AddComponent<AudioSource>();
        navigator.navigationActive = true;
        MenuList levels = navigator.selectedMenu = Make("Levels", root).AddComponent<MenuList>();
        MenuList modes = Make("Modes", root).AddComponent<MenuList>();
        modes.defaultElement = Labelled<ListElement>("Play", modes.gameObject);
        modes.gameObject.SetActive(false);
        LevelList list = menu.levelList = Make("LevelList", levels.gameObject).AddComponent<LevelList>();
        list.levelListPrefab = Host.CreatePrefab("LevelRow");
        list.levelListPrefab.AddComponent<TextMesh>();
        list.levelListPrefab.AddComponent<ListElement>();
        list.levelListPrefab.AddComponent<LevelListElement>();
        list.levelCategoryTitlePrefab = Host.CreatePrefab("CategoryTitle");
        list.levelCategoryTitlePrefab.AddComponent<TextMesh>();
        Make("Line", list.levelCategoryTitlePrefab);
        list.textMeshWidth = menu.textMeshWidth;
        list.gameModeSelectionMenu = modes;
        list.randomGraphics = Make("RandomGraphics", root);
        ArenaDummyManager dummies = menu.arenaDummyManager = Make("ArenaDummies", root).AddComponent<ArenaDummyManager>();
        // Two built-in levels in two categories, plus one dummy shared by every custom row.
        dummies.arenas = new List<GameObject> { Dummy(dummies.gameObject, "0000_Random", "Random", "Random", "lvl_random"), Dummy(dummies.gameObject, "0001_Boring", "Boring", "Classic", "lvl_boring") };
        dummies.customLevelArenaDummy = Dummy(dummies.gameObject, "0000_Custom", "Custom", "Custom", "lvl_custom");
        dummies.customArenaSpawner = Spawner(dummies.gameObject);
        dummies.customArenaLight = Make("CustomLight", root);
        GameObject play = Make("Play", root);
        play.SetActive(false);
        // play stays inactive until the test activates it to start loading Arena3D.
        play.AddComponent<MenuLoadSceneAsync>().sceneName = "Arena3D";
        root.SetActive(true);
        Host.RunSeconds(0.6f);

        LevelListElement[] rowsShown = list.GetComponentsInChildren<LevelListElement>();
        // Beta is unpublished and not listed; Alpha follows a "Custom" title that is text only,
        // without a ListElement.
        Assert.Equal(new[] { "Random", "Boring", "Alpha" }, rowsShown.Select(r => r.GetComponent<TextMesh>().text));
        Assert.Contains(list.GetComponentsInChildren<TextMesh>(), t => t.text == "Custom" && t.GetComponent<ListElement>() == null);
        // Alpha's row links up to Boring's.
        Assert.Same(rowsShown[1], rowsShown[2].GetComponent<ListElement>().connectedUp.GetComponent<LevelListElement>());

        // Up from the first row wraps to Alpha (Beta is not published): its data, tagline, players and stars, a preview, the AI notice.
        Press(KeyCode.W);
        // The selected row's custom arena becomes the current arena, and ArenaManager is pointed
        // at "0000_Custom".
        Assert.Same(rowsShown[2].customArenaData, ArenaCreatorManager.currentArena);
        // Players read min : max, so Alpha's 2 to 8 shows "2 : 8".
        Assert.Equal(("0000_Custom", "Bounce", "Recommended Players: 2 : 8"), (ArenaManager.arenaName, menu.taglineText.text, menu.reccomendedPlayersText.text));
        // Three stars fill all three, so child 2 has the filled texture.
        Assert.Same(menu.filledStarTexture, menu.difficultyText.transform.GetChild(2).GetComponent<Renderer>().material.mainTexture);
        // The preview is built with Alpha's two spikes as elements.
        Assert.Equal(2, dummies.customArenaSpawner.elements.Count);
        Assert.True(menu.aiNotification.activeSelf && dummies.customArenaLight.activeSelf);
        // Moving up to Boring clears the preview mesh and hides the notice and the light.
        Press(KeyCode.W);
        Assert.Equal("0001_Boring", ArenaManager.arenaName);
        Assert.Empty(dummies.customArenaSpawner.GetComponent<MeshFilter>().mesh.vertices);
        Assert.False(menu.aiNotification.activeSelf || dummies.customArenaLight.activeSelf);
        // Down to Alpha and Space open the mode page with Alpha current.
        Keys(KeyCode.S, KeyCode.Space);
        Assert.Equal("Alpha", ArenaCreatorManager.currentArena.arenaName);
        Assert.Same(modes, navigator.selectedMenu);

        // With an AI in the roster the warning comes first: back returns to the list, confirm drops the AI and plays.
        play.SetActive(true);
        Host.RunFrames(2);
        // With an AI present the warning opens instead of loading.
        Assert.True(menu.noAIWarning.open);
        // Escape closes it, returns to the level list and keeps both players.
        Press(KeyCode.Escape);
        Assert.Same(levels, navigator.selectedMenu);
        Assert.Equal(2, PlayerSelectionManager_V2.players.Count);
        // Space on the level list again; play is switched off and on to start loading anew, and
        // the next Space confirms the warning.
        Press(KeyCode.Space);
        play.SetActive(false);
        play.SetActive(true);
        Host.RunFrames(2);
        Press(KeyCode.Space);
        Host.RunFrames(3);
        Assert.Equal("Arena3D", scenes.Last());
        // Only the human is left, and Arena3D loads with Alpha as the custom arena.
        Assert.False(Assert.Single(PlayerSelectionManager_V2.players).AI);
        Assert.Equal(("0000_Custom", "Alpha"), (ArenaManager.arenaName, ArenaCreatorManager.currentArena.arenaName));

        GameManager game = BuildCustomMatch();
        Host.RunFrames(5);
        // arenaCreator is false for a match started from the level list.
        Assert.False(game.arenaCreator);
        // Alpha's spike at x 45 lands at x -5.
        Assert.Contains(game.currentArena.GetComponentInChildren<CustomArenaSpawner>().elements, e => e.name.StartsWith("spikeElement") && e.transform.position == new Vector3(-5, 0, 0.45f));
    }

    static GameObject Piece(string name, ObjectType type, params Vector2[] cells)
    {
        GameObject piece = Host.CreatePrefab(name);
        piece.AddComponent<MeshRenderer>();
        // occupiedSpace lists the cells a piece covers from its origin; Floor covers (0, 0) and
        // (1, 0).
        piece.AddComponent<ArenaObject>().properties = new ArenaObjectData { type = type, occupiedSpace = cells };
        return piece;
    }

    static CarouselList Carousel(GameObject parent, CarouselManager manager, CarouselMethod method)
    {
        GameObject made = Make(method.ToString(), parent);
        // Each carousel is a Button with a CarouselList whose buttons are copies of a prefab with
        // an Image and a Text label, laid out under a ScrollRect.
        made.AddComponent<UnityEngine.UI.Button>();
        CarouselList list = made.AddComponent<CarouselList>();
        list.manager = manager;
        list.methodType = method;
        GameObject scroll = Make("Scroll", made);
        scroll.AddComponent<UnityEngine.UI.ScrollRect>();
        list.layoutGroup = Make("Content", scroll).transform;
        list.buttonPrefab = Host.CreatePrefab("Button");
        list.buttonPrefab.AddComponent<UnityEngine.UI.Image>();
        Make("Label", list.buttonPrefab).AddComponent<UnityEngine.UI.Text>();
        return list;
    }

    static void Stick(string axis, float value)
    {
        // The axis is held for one frame, then released for one.
        HostInput.SetAxis(axis, value);
        Host.Frame();
        HostInput.SetAxis(axis, 0);
        Host.Frame();
    }

    [Fact]
    public void TheSandboxPlacesRotatesAndDeletesObjects()
    {
        GameObject root = Make("Sandbox");
        // Built inactive and activated once everything is wired, so each component wakes with its
        // references set.
        root.SetActive(false);
        Make("EventSystem", root).AddComponent<UnityEngine.EventSystems.EventSystem>();
        ArenaSandbox sandbox = Make("ArenaSandbox", root).AddComponent<ArenaSandbox>();
        sandbox.floorContainer = Make("Floors", sandbox.gameObject).transform;
        sandbox.wallContainer = Make("Walls", sandbox.gameObject).transform;
        sandbox.spikeContainer = Make("Spikes", sandbox.gameObject).transform;
        sandbox.bumperContainer = Make("Bumpers", sandbox.gameObject).transform;
        sandbox.boosterContainer = Make("Boosters", sandbox.gameObject).transform;
        sandbox.goalContainer = Make("Goals", sandbox.gameObject).transform;
        ObjectManipulator manipulator = Make("Manipulator", root).AddComponent<ObjectManipulator>();
        manipulator.cursor = Make("Cursor", root).transform;
        manipulator.snapIncrement = 1;
        manipulator.sandbox = sandbox;
        ObjectLibrary library = Make("Library", root).AddComponent<ObjectLibrary>();
        // Every ObjectCategory value is a category; only floors and walls have pieces.
        library.categories = Enum.GetValues(typeof(ObjectCategory)).Cast<ObjectCategory>().ToList();
        library.swatches = new List<ColorSwatch> { new ColorSwatch { name = "White", color = Color.white } };
        library.floors = new List<GameObject> { Piece("Floor", ObjectType.Floor, Vector2.zero, Vector2.right), Piece("Floor2", ObjectType.Floor, Vector2.zero) };
        library.walls = new List<GameObject> { Piece("Wall", ObjectType.Wall, Vector2.zero) };
        library.goals = new List<GameObject>();
        library.obstacles = new List<GameObject>();
        CarouselManager carousel = Make("Carousel", root).AddComponent<CarouselManager>();
        carousel.library = library;
        carousel.objManip = manipulator;
        manipulator.brushSelect = carousel.brushSelect = Carousel(root, carousel, CarouselMethod.ChangeBrush);
        carousel.categorySelect = Carousel(root, carousel, CarouselMethod.ChangeCategory);
        carousel.modeSelect = Carousel(root, carousel, CarouselMethod.ChangeMode);
        carousel.colorSelect = Carousel(root, carousel, CarouselMethod.ChangeColor);
        carousel.createMenu = Make("CreateMenu", root).transform;
        Make("Title", carousel.createMenu.gameObject).AddComponent<UnityEngine.UI.Text>();
        SandboxMenu page = Make("Menu", root).AddComponent<SandboxMenu>();
        page.gameObject.AddComponent<Animator>();
        page.firstSelected = carousel.categorySelect.gameObject;
        SandboxMenuManager menu = Make("MenuManager", root).AddComponent<SandboxMenuManager>();
        menu.currentMenu = page;
        menu.carouselManager = carousel;
        menu.objManip = manipulator;
        root.SetActive(true);
        // The menu starts with the category carousel selected.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(page.firstSelected);
        Host.Frame();

        // With nothing selected (a click on empty space) the carousels wait without error.
        UnityEngine.EventSystems.EventSystem events = UnityEngine.EventSystems.EventSystem.current;
        events.SetSelectedGameObject(null);
        Stick("Horizontal_ALL", 1);
        Assert.DoesNotContain(log, line => line.StartsWith("Error"));

        // The menu has focus: the stick walks the selected carousel; a category refills the brush carousel from its first entry.
        events.SetSelectedGameObject(carousel.brushSelect.gameObject);
        // A step on the brush carousel first; then the category carousel moves to index 1, walls,
        // and the brush carousel holds the one wall piece.
        Stick("Horizontal_ALL", 1);
        events.SetSelectedGameObject(page.firstSelected);
        Stick("Horizontal_ALL", 1);
        Assert.Equal((1, 1), (carousel.categorySelect.GetSelectedIndex(), carousel.brushSelect.layoutGroup.childCount));
        events.SetSelectedGameObject(carousel.brushSelect.gameObject);
        // Picking the wall puts a single wall ArenaObject in the scene as the brush.
        Stick("Horizontal_ALL", 1);
        Assert.Equal(ObjectType.Wall, Assert.Single(UnityEngine.Object.FindObjectsOfType<ArenaObject>()).properties.type);
        events.SetSelectedGameObject(page.firstSelected);
        // Back to floors: the brush carousel is refilled with the two floor pieces.
        Stick("Horizontal_ALL", -1);
        Assert.Equal(2, carousel.brushSelect.layoutGroup.childCount);
        events.SetSelectedGameObject(carousel.brushSelect.gameObject);
        // Two steps left on the brush carousel, and the brush still sits at the origin with the
        // cursor.
        Stick("Horizontal_ALL", -1);
        Stick("Horizontal_ALL", -1);
        Assert.Equal(Vector3.zero, manipulator.cursor.position);

        // Back hands focus to the editor half a second later; the brush follows the cursor and turns with Y.
        PressButton("Back_ALL");
        // Back hides the menu through the animator's isHidden flag; 0.6 seconds later the editor
        // has focus.
        Assert.True(page.GetComponent<Animator>().GetBool("isHidden"));
        Host.RunSeconds(0.6f);
        Stick("Horizontal_ALL", 1);
        Stick("Vertical_ALL", 1);
        // Y turns the brush 90 degrees, and Submit places it at (1, 1) under the floor container.
        PressButton("Y_ALL");
        PressButton("Submit");
        ArenaObject placed = sandbox.floorContainer.GetComponentInChildren<ArenaObject>();
        Assert.Equal((new Vector3(1, 1, 0), 90f), (placed.transform.position, Mathf.Round(placed.transform.eulerAngles.z)));
        // Turned 90 degrees, the second cell (1, 0) becomes (0, 1), so the piece covers (1, 1) and
        // (1, 2).
        Assert.Equal(new[] { Vector2.zero, new Vector2(0, 1) }, placed.properties.occupiedSpace);

        // X removes what covers the cursor cell, here through the turned piece's second cell; an empty cell keeps it.
        Stick("Horizontal_ALL", 1);
        Stick("Vertical_ALL", 1);
        // The cursor is now at (2, 2), which the piece does not cover, so nothing is removed.
        PressButton("X_ALL");
        Assert.Equal(1, sandbox.floorContainer.childCount);
        Stick("Horizontal_ALL", -1);
        // At (1, 2) the turned piece's second cell is hit and the piece is removed.
        PressButton("X_ALL");
        Assert.Equal(0, sandbox.floorContainer.childCount);

        // Cancel switches to edit mode: no brush, Submit places nothing.
        PressButton("Cancel");
        PressButton("Submit");
        Assert.Equal(0, sandbox.floorContainer.childCount);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ArenaObject>());
        // Cancel again brings the brush back at the cursor, (1, 2).
        PressButton("Cancel");
        Assert.Equal(new Vector3(1, 2, 0), Assert.Single(UnityEngine.Object.FindObjectsOfType<ArenaObject>()).transform.position);
    }
}
