/*
 * Each row holds a quality level whose enum position is the QualitySettings index, POTATO being 0.
 * Awake makes the row matching the current level its parent menu's default. Only the selected row
 * applies its level when chosen.
 */
using UnityEngine;

public class QualitySelector : MonoBehaviour 
{
	public enum QualitySetting
	{
		POTATO, 
		LOW, 
		MEDIUM, 
		HIGH, 
		MAXIUMUM,
		
	}
	public QualitySetting qualitySetting;

	void Awake()
	{
		if(QualitySettings.GetQualityLevel() == (int)qualitySetting)
		{
			transform.parent.GetComponent<MenuList>().defaultElement = GetComponent<ListElement>();
		}
	}
	
	public void SelectMenuElement()
	{
		if(MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
		{
			QualitySettings.SetQualityLevel((int)qualitySetting);
		}
	}
}
