/*
 * Holds a static flag marking that the localization screen was skipped.
 */
using UnityEngine;

public class SaveLocalization : MonoBehaviour
{	
	public static bool localizationScreenSkipped = false;
	
	void Start ()
	{
		if(PlayerPrefs.HasKey("LocalizationLanguage") && !localizationScreenSkipped){
		}		
	}
}
