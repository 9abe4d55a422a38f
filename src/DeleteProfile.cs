/*
 * If the menu manager has a selected account, removes it through the account manager and steps the
 * navigator back one menu; otherwise does nothing.
 */
using UnityEngine;

public class DeleteProfile : MonoBehaviour
{
	public MenuNavigator menuNavigator;

	public void SelectMenuElement()
	{
		if( MenuGlobals.menuManager.selectedAccount != null )
		{
			AccountManager.RemoveAccount( MenuGlobals.menuManager.selectedAccount );
			menuNavigator.PreviousMenu();
		}
	}
}
