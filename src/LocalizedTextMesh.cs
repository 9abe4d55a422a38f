/*
 * Shows the localized string for textKey on a TextMesh, turning <br> into line breaks. One frame
 * after being enabled it reads the table unless the PHL_Tag scene is loaded, and it rereads
 * whenever LocalizationManager signals an update.
 */
using UnityEngine;
using System.Collections;

public class LocalizedTextMesh : MonoBehaviour
{	
	public string textKey;
	public string text;
	
	public void Initialize(string newText){
		GetComponent<TextMesh>().text = newText.Replace("<br>", "\n");
	}
	
	void OnEnable () {
		StartCoroutine(WaitAFrame());
	}
	
	private IEnumerator WaitAFrame(){
	
		yield return 0;
		
		if(Application.loadedLevelName != "PHL_Tag"){
			if(MenuGlobals.menuManager.localizationManager.initialized){
				// A missing key leaves the current text as it is.
				if(LocalizationManager.gameTextHashTable.Contains(textKey)){
					GetComponent<TextMesh>().text = ((string)LocalizationManager.gameTextHashTable[textKey]).Replace("<br>", "\n");
				}				
			}			
		}
	}
	
	void LateUpdate () {
		if(LocalizationManager.updateStrings){
			if(LocalizationManager.gameTextHashTable.Contains(textKey)){
				GetComponent<TextMesh>().text = ((string)LocalizationManager.gameTextHashTable[textKey]).Replace("<br>", "\n");
			}		
		}				
	}
}
