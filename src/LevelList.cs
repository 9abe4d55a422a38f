/*
 * Builds the level selection list once. It reads the published custom arenas from saved data, then
 * for each built-in category instantiates a localized title followed by one entry per arena, and
 * adds a Custom section at the end, placing all of them on a vertical grid. All entries are linked
 * up and down in a wrapping chain, and the first entry becomes the navigator's default and
 * selected element. Each frame it keeps the game mode menu's back link pointing at this object's
 * parent menu, and it shows the random-level graphics when the selected entry's arena is named
 * Random.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LevelList : MonoBehaviour
{
	public GameObject levelListPrefab;
	public GameObject levelCategoryTitlePrefab;
	public TextMeshWidth textMeshWidth;

	public MenuList gameModeSelectionMenu;
	public GameObject randomGraphics;

	private bool levelSelected;

	/// <summary>
	/// Holds one slot per built-in arena plus one per published custom arena, in display order;
	/// category titles are not stored here.
	/// </summary>
	private ListElement[] listElements;

	private bool initialized = false;

	public List<List<GameObject>> test;

	void Start()
	{
		ListLevels();
	}
	
	public void ListLevels()
	{
		// This guard lets Start and any other caller run the build more than once without
		// duplicating entries.
		if( initialized ) return;
		initialized = true;

		int numCustomLevels = 0;
		if( DataManager.Instance.GetString( "NumCustomLevels", "0" ) != string.Empty )
		{
			numCustomLevels = int.Parse( DataManager.Instance.GetString( "NumCustomLevels", "0" ) ); 
		}

		List<CustomArena> customArenas = new List<CustomArena>();
		
		// Checks the keys CustomLevel0 through CustomLevelN inclusive, skips slots that have no
		// saved data, and lists only arenas whose published flag is set.
		for( int i = 0; i <= numCustomLevels; i++ )
		{
			if( DataManager.Instance.HasKey( "CustomLevel" + i ) )
			{
				CustomArena arena = MenuGlobals.menuManager.customArenaSaveLoad.LoadArena( i );
				if( arena.published )
				{
					customArenas.Add( arena );
				}
			}
		}
		
		// The array is sized as the built-in arena count plus the published custom count, and
		// elementCount fills it in order below.
		listElements = new ListElement[MenuGlobals.menuManager.arenaDummyManager.arenas.Count + customArenas.Count];

		List<List<GameObject>> listOfCategories = new List<List<GameObject>>();

		for( int i = 0; i < MenuGlobals.menuManager.arenaDummyManager.categoryNames.Count; i++ )
		{
			listOfCategories.Add( MenuGlobals.menuManager.arenaDummyManager.categorizedArenas[MenuGlobals.menuManager.arenaDummyManager.categoryNames[i]] );
		}

		
		int elementCount = 0;
		for( int category = 0; category < listOfCategories.Count; category++ )
		{
			GameObject listCategoryTitle = Instantiate( levelCategoryTitlePrefab, Vector3.zero, Quaternion.identity ) as GameObject;

			// Get text line length
			float categoryTitleLength = 0;
			string input = MenuGlobals.menuManager.arenaDummyManager.categoryNames[category];
			for( int i = 0; i < input.Length; i++ )
			{
				if( textMeshWidth.widthDictionary.ContainsKey( input.Substring( i, 1 ) ) )
				{
					categoryTitleLength += textMeshWidth.widthDictionary[input.Substring( i, 1 )];
				}
				else
				{
					categoryTitleLength += 0.85f;
				}
			}
			listCategoryTitle.transform.GetChild( 0 ).localScale = new Vector3( categoryTitleLength * 4.1f, 1, 1 );

			listCategoryTitle.transform.parent = transform;
			listCategoryTitle.GetComponent<TextMesh>().text = (string)LocalizationManager.gameTextHashTable["lvl_" + MenuGlobals.menuManager.arenaDummyManager.categoryNames[category].ToLower()];
			// Rows are 6.666 units apart, and each category adds two rows of offset so its title
			// sits one row above its first arena. For example, category 1 starting at elementCount
			// 3 puts its title on row 4 and its arenas on rows 5 and 6, while category 0's title
			// lands on row -1, above row 0.
			int categoryListNum = (category * 2) - 1;
			listCategoryTitle.transform.localPosition = new Vector3( 0, -(elementCount + categoryListNum) * 6.666f, 0 );

			for( int arena = 0; arena < listOfCategories[category].Count; arena++ )
			{
				GameObject listLevel = Instantiate( levelListPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
				listLevel.transform.parent = transform;

				listLevel.GetComponent<TextMesh>().text = (string)LocalizationManager.gameTextHashTable[( listOfCategories[category][arena].GetComponent<ArenaDummy>().name_localizationTag )];
				listLevel.GetComponent<LevelListElement>().arenaDummy = listOfCategories[category][arena].GetComponent<ArenaDummy>();
				
				listElements[elementCount] = listLevel.GetComponent<ListElement>();
				int linesToMove = (category * 2);
				// listNum stores the row including the title gaps; ListScroller reads it to scroll
				// the list.
				listLevel.GetComponent<ListElement>().listNum = elementCount + linesToMove;
				listLevel.transform.localPosition = new Vector3( 0, -( elementCount + linesToMove ) * 6.666f, 0 );
				listLevel.GetComponent<ListElement>().connectedMenu = gameModeSelectionMenu;
				elementCount++;
			}
		}

		if( customArenas.Count != 0 )
		{
			GameObject listCategoryTitle = Instantiate( levelCategoryTitlePrefab, Vector3.zero, Quaternion.identity ) as GameObject;

			// Get text line length
			float categoryTitleLength = 0;
			// The Custom section reuses the same width and layout rules and is placed after all
			// built-in categories.
			string input = "Custom";
			for( int i = 0; i < input.Length; i++ )
			{
				if( textMeshWidth.widthDictionary.ContainsKey( input.Substring( i, 1 ) ) )
				{
					categoryTitleLength += textMeshWidth.widthDictionary[input.Substring( i, 1 )];
				}
				else
				{
					categoryTitleLength += 0.85f;
				}
			}
			listCategoryTitle.transform.GetChild( 0 ).localScale = new Vector3( categoryTitleLength * 4.1f, 1, 1 );
			
			listCategoryTitle.transform.parent = transform;
			listCategoryTitle.GetComponent<TextMesh>().text = "Custom";
			// The row offset treats Custom as the next category index after the built-in ones.
			int categoryListNum = ( MenuGlobals.menuManager.arenaDummyManager.categoryNames.Count * 2 ) - 1;
			listCategoryTitle.transform.localPosition = new Vector3( 0, -(elementCount + categoryListNum) * 6.666f, 0 );
			
			for( int arena = 0; arena < customArenas.Count; arena++ )
			{
				GameObject listLevel = Instantiate( levelListPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
				listLevel.transform.parent = transform;
				
				// Names wider than 13 width units are cut and get an ellipsis; comparing the
				// result with the full name tells whether TrimToSize shortened it.
				string shortenedArena = TrimToSize( customArenas[arena].arenaName, 13f );
				listLevel.GetComponent<TextMesh>().text = shortenedArena + ( shortenedArena == customArenas[arena].arenaName ? string.Empty : "..." );
				// Every custom entry shares one ArenaDummy relabeled Custom, and each entry keeps
				// its own arena in customArenaData.
				listLevel.GetComponent<LevelListElement>().arenaDummy = MenuGlobals.menuManager.arenaDummyManager.customLevelArenaDummy.GetComponent<ArenaDummy>();
				listLevel.GetComponent<LevelListElement>().arenaDummy.levelName = "Custom";
				listLevel.GetComponent<LevelListElement>().customArenaData = customArenas[arena];
				
				listElements[elementCount] = listLevel.GetComponent<ListElement>();
				int linesToMove = ( MenuGlobals.menuManager.arenaDummyManager.categoryNames.Count * 2 );
				listLevel.GetComponent<ListElement>().listNum = elementCount + linesToMove;
				listLevel.transform.localPosition = new Vector3( 0, -( elementCount + linesToMove ) * 6.666f, 0 );
				listLevel.GetComponent<ListElement>().connectedMenu = gameModeSelectionMenu;
				elementCount++;
			}
		}

		// Up and down wrap, so the first entry's up is the last entry and the last entry's down is
		// the first; with a single entry both links point to itself.
		for( int i = 0; i < listElements.Length; i++ )
		{
			int up = i - 1;
			int down = i + 1;

			if( up < 0 ) up = listElements.Length - 1;
			if( down >= listElements.Length ) down = 0;

			listElements[i].connectedUp = listElements[up];
			listElements[i].connectedDown = listElements[down];
		}

		// Indexing element 0 requires at least one arena in the list.
		MenuGlobals.menuManager.menuNavigator.selectedMenu.defaultElement = listElements[0].GetComponent<ListElement>();
		MenuGlobals.menuManager.menuNavigator.selectedMenu.selectedElement = listElements[0].GetComponent<ListElement>();
		MenuGlobals.menuManager.menuNavigator.selectedElement = listElements[0].GetComponent<ListElement>();

		// Select recolors the first entry light grey.
		MenuGlobals.menuManager.menuNavigator.selectedMenu.defaultElement.Select();
	}

	void Update()
	{
		// The game mode menu's back link is reassigned every frame to the MenuList on this
		// object's parent.
		gameModeSelectionMenu.previousMenu = transform.parent.GetComponent<MenuList>();

		if( MenuGlobals.menuManager.menuNavigator.selectedElement == null ) return;

		if( MenuGlobals.menuManager.menuNavigator.selectedElement.GetComponent<LevelListElement>() )
		{
			if( MenuGlobals.menuManager.menuNavigator.selectedElement.GetComponent<LevelListElement>().arenaDummy.levelName == "Random" )
			{
				randomGraphics.SetActive( true );
			}
			else
			{
				randomGraphics.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Adds up character widths from the menu manager's width table rather than this object's
	/// textMeshWidth field, using 0.85 for unknown characters, and returns the prefix before the
	/// first character that pushes the total past maxSize. For example, with only unknown
	/// characters and a maxSize of 13, 15 characters total 12.75 and 16 total 13.6, so the first 15
	/// are kept.
	/// </summary>
	public string TrimToSize( string input, float maxSize )
	{
		float size = 0;
		for( int i = 0; i < input.Length; i++ )
		{
			if( MenuGlobals.menuManager.textMeshWidth.widthDictionary.ContainsKey( input.Substring( i, 1 ) ) )
			{
				size += MenuGlobals.menuManager.textMeshWidth.widthDictionary[input.Substring( i, 1 )];
			}
			else
			{
				size += 0.85f;
			}

			if( size > maxSize )
			{
				return input.Substring( 0, i );
			}
		}
		return input;
	}
}
