/*
 * Shows lightSymbol on the first child's renderer while this row is the navigator's selected
 * element, and darkSymbol otherwise; the three public hooks only refresh that choice.
 */
using UnityEngine;

public class ProfileListElement : MonoBehaviour 
{
	public Material darkSymbol;
	public Material lightSymbol;

	GameObject symbolGraphic;
	
	void Awake()
	{
		symbolGraphic = transform.GetChild(0).gameObject;

		// Awake runs during Instantiate, before ProfileList assigns the materials, so ProfileList
		// calls UpdateSymbols again afterwards.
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
	
	public void UpdateSymbols()
	{
		if(MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>())
		{
			symbolGraphic.GetComponent<Renderer>().material = lightSymbol;
		}
		else
		{
			symbolGraphic.GetComponent<Renderer>().material = darkSymbol;
		}
	}
}
