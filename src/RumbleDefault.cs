using UnityEngine;

public class RumbleDefault : MonoBehaviour 
{
	public void InitiliazeMenuList()
	{
		// Rumble defaults to on ("1"); when it is stored off, the selection moves down one row,
		// onto the off entry, unless the menu reopens on it (the last row picked).
		if(DataManager.Instance.GetString("RumbleToggle", "1") == "0" && MenuGlobals.menuManager.menuNavigator.selectedElement.GetComponent<RumbleSelector>().rumbleOn != 0)
		{
			MenuGlobals.menuManager.menuNavigator.MoveDownList();
		}
	}
}
