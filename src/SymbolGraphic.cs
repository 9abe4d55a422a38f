/*
 * Shows one symbol choice. Navigator broadcasts give it the light material while its own
 * ListElement is selected and the dark material otherwise. SelectMenuElement stores its number on
 * the selected account and saves the accounts.
 */
using UnityEngine;

public class SymbolGraphic : MonoBehaviour
{
	public Material darkSymbol;
	public Material lightSymbol;
	
	public int symbolNum;
	
	GameObject symbolGraphic;

	void Awake()
	{
		symbolGraphic = transform.GetChild(0).gameObject;
		UpdateSymbols();
	}

	public void MoveUpList()
	{
		UpdateSymbols();
	}
	public void MoveDownList()
	{
		UpdateSymbols();
	}
	public void InitiliazeMenuList()
	{
		UpdateSymbols();
	}
	public void SelectMenuElement()
	{
		MenuGlobals.menuManager.selectedAccount.symbol = symbolNum;
		AccountManager.SaveAccounts();
	}

	void UpdateSymbols()
	{
		if (MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
			symbolGraphic.GetComponent<Renderer>().material = lightSymbol;
		else
			symbolGraphic.GetComponent<Renderer>().material = darkSymbol;
	}
}
