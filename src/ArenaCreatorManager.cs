/*
 * Holds the arena being edited and sets up the creator scene. Start fades out the loading fader,
 * sets Globals.inArenaCreator and calls Initialize. Initialize builds a blank arena only when the
 * static currentArena is null, then rebuilds the spawned mesh and resets the cursor. On a fresh
 * start ClearArena must run before RebuildMesh, since RebuildMesh writes into currentArena's tile
 * grid.
 */
using UnityEngine;
public class ArenaCreatorManager : MonoBehaviour
{

    /// <summary>
    /// Static, so an arena kept here outlives a scene reload, and Initialize then shows it instead
    /// of clearing it.
    /// </summary>
    public static CustomArena currentArena;
    public static bool comingFromArenaCreator;
    public ArenaTileGameObject[,] tileGameObjectArray;
    public CreatorState currentCreatorState;
    public MenuState currentMenuState;

    public static bool startedFromArenaCreatorScene = true;

    public ArenaCursorControl cursorControl;
    public BrushManager brushManager;
    public ArenaCreatorCamera cameraControl;
    public ArenaCreatorMenuManager menuManager;
    public ArenaCreatorInputs inputs;
    public ArenaCreatorSaveLoad saveLoad;
    public ArenaCreatorArenaList arenaList;
    public TextMeshWidth textMeshWidth;

    public CustomArenaSpawner arenaSpawner;
    public ArenaCreatorToolSelectionMenu toolSelectionMenu;
    public GameObject tileGameObjectPrefab;

    public Color[] tileColors;
    public ArenaTileData[] tileData;
    /// <summary>
    /// Side length of the square tile grid; with 100 the grid holds 10,000 tiles.
    /// </summary>
    public int maxSize = 100;

    void Awake()
    {
        // The flag starts true and is cleared on the first Awake; being static, it stays false for
        // later loads of this scene.
        if (ArenaCreatorManager.startedFromArenaCreatorScene)
        {
            ArenaCreatorManager.startedFromArenaCreatorScene = false;
        }
    }

    void Start()
    {
        ProfileManager.Instance.loadingFader.FadeOut();
        Globals.inArenaCreator = true;
        Initialize();
    }

    void Update()
    {
    }

    public void Initialize()
    {
        if (currentArena == null)
            ClearArena();
        RebuildMesh();
        cursorControl.Initialize();

    }

    public void ClearArena()
    {
        // Relies on the new arena's tileArray being at least maxSize by maxSize, because the loop
        // below fills cells 0 to maxSize - 1 on both axes.
        currentArena = saveLoad.CreateNewArena(maxSize);
        tileGameObjectArray = new ArenaTileGameObject[maxSize, maxSize];
        for (int i = 0; i < maxSize; i++)
        {
            for (int j = 0; j < maxSize; j++)
            {
                currentArena.tileArray[i, j] = new ArenaTile(ArenaTile.TileType.EMPTY, ArenaTile.TileColor.WHITE, 0, ArenaTile.Direction.RIGHT);
            }
        }
    }

    public void RebuildMesh()
    {
        // The middle cell, [50, 50] for a size of 100, is set to ground on every rebuild,
        // overwriting whatever was painted there.
        currentArena.tileArray[maxSize / 2, maxSize / 2].type = ArenaTile.TileType.GROUND;

        arenaSpawner.SpawnMesh(currentArena, true);
        arenaSpawner.ClearElements();
        arenaSpawner.SpawnElements(currentArena, true, true);
        arenaSpawner.AssignBackgroundColor(currentArena);


    }

    public enum CreatorState
    {
        CURSOR,
        SELECTBOX,
        SELECTED,
        BRUSH,
        BRUSHBOX,
        DELETEBOX
    }

    public enum MenuState
    {
        MAIN,
        BRUSH,
        MODIFY,
        LOAD,
        SAVE,
        FILEOPTIONS,
        CONFIRMLOAD,
        CONFIRMDELETE,
        OVERWRITEARENA,
        NEWARENA,
        QUIT
    }
}
