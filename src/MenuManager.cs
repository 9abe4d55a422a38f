/*
 * Collects the menu's shared colors, star textures, text fields and references to other menu
 * components in one inspector-filled component with no behavior of its own. MenuGlobals publishes
 * it as a static in Awake, so code reading it through that field depends on that Awake having
 * already run.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

	public Color lightGreyColor;
	public Color darkGreyColor;
		
	public AccountManager accountManager;
	public Account selectedAccount;
	
	public MenuControllerNavigation controllerNavigation;
	public MenuNavigator menuNavigator;
	public GUIColorChanger guiColorChanger;
	public LevelList levelList;
	
	public TextMesh taglineText;
	public TextMesh reccomendedPlayersText;
	public TextMesh difficultyText;

	public Texture2D filledStarTexture;
	public Texture2D emptyStarTexture;
	
	public LocalizationManager localizationManager;
	public PlayerSelectionManager_V2 playerSelectionManager_V2;
	public ACGameSelectManager acGameSelectManager;
	public PlayerSelectionOptions_Manager playerSelectionOptions_Manager;
	public PlayerSelectionCameraOverlay playerSelectionCameraOverlay;
	public ArenaDummyManager arenaDummyManager;
	public ArenaCreatorSaveLoad customArenaSaveLoad;

	public TextMeshWidth textMeshWidth;
	
	public GameObject arenaDummyCamera;
	public GameObject guiScaler;
	
	public GameObject aiNotification;
	public NoAIWarning noAIWarning;

	public UserProfileDisplay userProfileDisplay;

	public NotSignedIn notSignedIn;
}
