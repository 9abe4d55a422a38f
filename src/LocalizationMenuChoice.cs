/*
 * Lets a list row switch the game's language. Once localization is initialized, the flag selector
 * shows only while this row is selected. Pressing A then, with navigation active, stores "1" under
 * SelectedLanguage and slides out the start screen. It sets and re-initializes the language,
 * reloads each listed text mesh from gameTextHashTable by key, saves the language and deselects
 * the row.
 */
using UnityEngine;

public class LocalizationMenuChoice : MonoBehaviour 
{
	public string language;

	public GameObject flagSelector;

	public StartScreen start;

	public LocalizedTextMesh[] textMeshes;

	void Update()
	{
		if(MenuGlobals.menuManager.localizationManager.initialized)
		{
			if(MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
			{
				if(InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A) && MenuGlobals.menuManager.menuNavigator.navigationActive)
				{
					DataManager.Instance.SetString("SelectedLanguage", 1 + "");
					start.SlideOutStart();

					LocalizationManager.language = language;
					MenuGlobals.menuManager.localizationManager.Initialize();

					for(int i = 0; i < textMeshes.Length; i ++)
					{
						textMeshes[i].text = (string)LocalizationManager.gameTextHashTable[textMeshes[i].GetComponent<LocalizedTextMesh>().textKey];
					}

					DataManager.Instance.SetString("LocalizationLanguage", language);

					GetComponent<ListElement>().Deselect();


				}
				
				flagSelector.SetActive(true);
			}
			else
			{
				flagSelector.SetActive(false);
			}
		}
	}
}
