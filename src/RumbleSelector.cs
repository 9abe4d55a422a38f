/*
 * When its row is the selected one, saves rumbleOn as the RumbleToggle string that RumbleDefault
 * reads.
 */
using UnityEngine;

public class RumbleSelector : MonoBehaviour 
{
	public int rumbleOn;

	public void SelectMenuElement()
	{
		if(MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
		{
			DataManager.Instance.SetString("RumbleToggle", rumbleOn.ToString());
		}
	}
}
