/*
 * Drives the level preview for one list entry. Each frame it records whether the entry was
 * selected last frame and whether it is selected now. While selected, it shows its arena preview,
 * fills the shared tagline, recommended-players and difficulty texts, and sets
 * ArenaManager.arenaName. A Random entry picks a random arena instead, and a Custom entry spawns
 * the custom arena preview on the frame it becomes selected. When a Custom entry loses the
 * selection to a non-Custom level entry, the spawned custom arena is cleared.
 */
using UnityEngine;

public class LevelListElement : MonoBehaviour
{
	public ArenaDummy arenaDummy;
	/// <summary>
	/// Comparing this frame's selection state with last frame's detects the frame an entry becomes
	/// selected or stops being selected.
	/// </summary>
	public bool currentSelectedState;
	public bool previousSelectedState;

	/// <summary>
	/// True only on the single frame a Custom entry becomes selected.
	/// </summary>
	public bool spawnCustomArena;
	public CustomArena customArenaData;

	void Update()
	{
		previousSelectedState = currentSelectedState;
		currentSelectedState = MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>();

		spawnCustomArena = false;

		// Custom entries share one ArenaDummy, so each copies its difficulty and player range into
		// it every frame whether or not it is selected; e.g. min 2 and max 4 give "2 : 4".
		if( arenaDummy.levelName == "Custom" ) 
		{
			arenaDummy.difficulty = customArenaData.difficulty;
			arenaDummy.reccomendedPlayers = customArenaData.minPlayers + " : " + customArenaData.maxPlayers;
		}
		
		if( currentSelectedState )
		{
			// Keeps the menu's default element pointed at the currently selected entry.
			MenuGlobals.menuManager.menuNavigator.selectedMenu.defaultElement = GetComponent<ListElement>();
			
			arenaDummy.gameObject.SetActive( true );

			MenuGlobals.menuManager.arenaDummyCamera.GetComponent<Camera>().orthographicSize = arenaDummy.cameraZoom;
			MenuGlobals.menuManager.guiColorChanger.color = arenaDummy.tintColor;

			MenuGlobals.menuManager.taglineText.text = (string)LocalizationManager.gameTextHashTable[( arenaDummy.description_localizationTag )];
			MenuGlobals.menuManager.reccomendedPlayersText.text = (string)LocalizationManager.gameTextHashTable["lvl_reccomendedPlayers"] + ": " + arenaDummy.reccomendedPlayers;
			// A difficulty above 3 appends text and hides all star children. Otherwise the first
			// three children show filled stars up to the difficulty, so 2 gives filled, filled,
			// empty.
			if( arenaDummy.difficulty > 3 )
			{
				MenuGlobals.menuManager.difficultyText.text = (string)LocalizationManager.gameTextHashTable["lvl_difficulty"] + " Good luck";
				for( int i = 0; i < MenuGlobals.menuManager.difficultyText.transform.childCount; i++ )
				{
					MenuGlobals.menuManager.difficultyText.transform.GetChild( i ).gameObject.SetActive( false );
				}
			}
			else
			{
				MenuGlobals.menuManager.difficultyText.text = (string)LocalizationManager.gameTextHashTable["lvl_difficulty"];
				for( int i = 0; i < MenuGlobals.menuManager.difficultyText.transform.childCount; i++ )
				{
					MenuGlobals.menuManager.difficultyText.transform.GetChild( i ).gameObject.SetActive( true );
				}

				for( int i = 0; i < 3; i++ )
				{
					MenuGlobals.menuManager.difficultyText.transform.GetChild( i ).GetComponent<Renderer>().material.mainTexture = (arenaDummy.difficulty > i) ? MenuGlobals.menuManager.filledStarTexture : MenuGlobals.menuManager.emptyStarTexture;
				}
			}
		
			if( arenaDummy.levelName == "Random" )
			{
				// Random.Range with int bounds excludes the maximum, so index 0 is never picked,
				// and a new pick is made every frame while Random stays selected.
				ArenaDummy arena = MenuGlobals.menuManager.arenaDummyManager.arenas[UnityEngine.Random.Range(1, MenuGlobals.menuManager.arenaDummyManager.arenas.Count)].GetComponent<ArenaDummy>();
				// The name is the dummy object's first four characters, an underscore and its
				// levelName, so the object name needs at least four characters.
				ArenaManager.arenaName = arena.gameObject.name.Substring(0, 4) + "_" + arena.levelName;
				MenuGlobals.menuManager.aiNotification.SetActive (false);
			}
			else if( arenaDummy.levelName == "Custom" )
			{
				// The custom tagline replaces the localized one set above, and the custom arena
				// becomes ArenaCreatorManager.currentArena.
				MenuGlobals.menuManager.taglineText.text = customArenaData.arenaTagline;
				ArenaCreatorManager.currentArena = customArenaData;

				ArenaManager.arenaName = "0000_Custom";
				// Spawning happens only on the first selected frame, not on every frame.
				if( !previousSelectedState )
				{
					spawnCustomArena = true;
				}

				MenuGlobals.menuManager.aiNotification.SetActive (true);
			}
			else
			{
				ArenaManager.arenaName = arenaDummy.gameObject.name.Substring(0, 4) + "_" + arenaDummy.levelName;
				MenuGlobals.menuManager.aiNotification.SetActive (false);
			}
		}
		else
		{
			// Cleanup runs only when moving from a Custom entry to a non-Custom level entry;
			// moving between custom entries keeps the shared spawner, which the newly selected
			// entry refills.
			if( previousSelectedState && arenaDummy.levelName == "Custom" && MenuGlobals.menuManager.menuNavigator.selectedElement.GetComponent<LevelListElement>() )
			{
				if( MenuGlobals.menuManager.menuNavigator.selectedElement.GetComponent<LevelListElement>().arenaDummy.levelName != "Custom" )
				{
					MenuGlobals.menuManager.arenaDummyManager.customArenaSpawner.ClearMesh();
					MenuGlobals.menuManager.arenaDummyManager.customArenaSpawner.ClearElements();
					MenuGlobals.menuManager.arenaDummyManager.customArenaLight.SetActive( false );
				}
			}
			// The preview is hidden only while another level entry is selected, so moving to a
			// non-level element leaves it showing.
			if( MenuGlobals.menuManager.menuNavigator.selectedElement.gameObject.GetComponent<LevelListElement>() && arenaDummy != null )
			{
				arenaDummy.gameObject.SetActive( false );
			}
		}

		if( spawnCustomArena )
		{
			if( arenaDummy.levelName == "Custom" )
			{
				// Rebuilds the mesh, clears and respawns the elements, turns on the custom light
				// and applies the arena's background color.
				MenuGlobals.menuManager.arenaDummyManager.customArenaSpawner.SpawnMesh( ArenaCreatorManager.currentArena, true );
				MenuGlobals.menuManager.arenaDummyManager.customArenaSpawner.ClearElements();
				MenuGlobals.menuManager.arenaDummyManager.customArenaSpawner.SpawnElements( ArenaCreatorManager.currentArena, true, false );
				MenuGlobals.menuManager.arenaDummyManager.customArenaLight.SetActive( true );
				MenuGlobals.menuManager.arenaDummyManager.customArenaSpawner.AssignBackgroundColor( ArenaCreatorManager.currentArena );
			}
		}
	}

	void OnDisable()
	{
		if( arenaDummy != null )
		{
			arenaDummy.gameObject.SetActive( false );
		}
	}
}
