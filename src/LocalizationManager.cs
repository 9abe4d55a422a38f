/*
 * Chooses the game's language and points the shared string table at that language's table from
 * LocalizationHashMaps, which must already be filled. After Initialize, updateStrings stays true
 * for the rest of that frame so text components refresh in LateUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour
{	
	public static string language;
	public static System.Collections.Hashtable gameTextHashTable = null;
	public bool initialized;
	public static bool updateStrings;
	
	private int currentColumn;
	
	public void Initialize(){
		
		// language is static, so the system language is read only on the first call, unless
		// something sets language beforehand.
		if(language == null){
		
			if(Application.systemLanguage == SystemLanguage.French){
				language = "French";
			}else if(Application.systemLanguage == SystemLanguage.Spanish){
				language = "Spanish";
			}else if(Application.systemLanguage == SystemLanguage.Italian){
				language = "Italian";
			}else if(Application.systemLanguage == SystemLanguage.German){
				language = "German";
			}else{
				language = "English";
			}
			
		}
		
		// A value outside these five leaves gameTextHashTable unchanged.
		if(language == "English"){
			gameTextHashTable = LocalizationHashMaps.hashTable_English;
		}else if(language == "French"){
			gameTextHashTable = LocalizationHashMaps.hashTable_French;
		}else if(language == "Spanish"){
			gameTextHashTable = LocalizationHashMaps.hashTable_Spanish;
		}else if(language == "Italian"){
			gameTextHashTable = LocalizationHashMaps.hashTable_Italian;
		}else if(language == "German"){
			gameTextHashTable = LocalizationHashMaps.hashTable_German;
		}	
		
		StartCoroutine(HoldForUpdate ());
		initialized = true;
	}
	
	private IEnumerator HoldForUpdate(){
	
		// Set before the yield, so this frame's LateUpdate calls see it; it clears when the
		// coroutine resumes on the next frame.
		updateStrings = true;
		yield return 0;
		updateStrings = false;
		
		initialized = true;		
	}
}
