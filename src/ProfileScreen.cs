/*
 * Keeps the account list behind the single-profile screen in step with it. Each frame, if the
 * previous menu has a selected row, listScroller eases to that row's listNum*0.666. The row's dark
 * and light materials are then reset from the selected account's symbol and refreshed, so a symbol
 * change shows at once. InitiliazeMenuList applies the same material update without scrolling.
 */
using UnityEngine;

public class ProfileScreen : MonoBehaviour 
{
	public ProfileList profileList;

	public GameObject listScroller;

	void Update()
	{
		if(GetComponent<MenuList>().previousMenu.selectedElement)
		{
			listScroller.transform.localPosition = Vector3.Lerp(listScroller.transform.localPosition, new Vector3(0, GetComponent<MenuList>().previousMenu.selectedElement.listNum * 0.666f, 0), Time.deltaTime * 30);

			// Assumes the selected row carries a ProfileListElement and that symbol is a valid
			// index into both arrays.
			GetComponent<MenuList>().previousMenu.selectedElement.GetComponent<ProfileListElement>().darkSymbol = profileList.darkSymbols[MenuGlobals.menuManager.selectedAccount.symbol];
			GetComponent<MenuList>().previousMenu.selectedElement.GetComponent<ProfileListElement>().lightSymbol = profileList.lightSymbols[MenuGlobals.menuManager.selectedAccount.symbol];
			
			GetComponent<MenuList>().previousMenu.selectedElement.GetComponent<ProfileListElement>().UpdateSymbols();
		}

	}

	void InitiliazeMenuList()
	{
		if(GetComponent<MenuList>().previousMenu.selectedElement)
		{
			GetComponent<MenuList>().previousMenu.selectedElement.GetComponent<ProfileListElement>().darkSymbol = profileList.darkSymbols[MenuGlobals.menuManager.selectedAccount.symbol];
			GetComponent<MenuList>().previousMenu.selectedElement.GetComponent<ProfileListElement>().lightSymbol = profileList.lightSymbols[MenuGlobals.menuManager.selectedAccount.symbol];
			
			GetComponent<MenuList>().previousMenu.selectedElement.GetComponent<ProfileListElement>().UpdateSymbols();
		}
	}


}
