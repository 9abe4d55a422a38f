/*
 * Builds the scrolling account list: a fixed new-account row plus one instantiated row per loaded
 * account, all linked into a wrapping up/down ring and pointed at individualProfileMenu. Account
 * rows take listNum i+1, so SelectMenuElement maps the selected row back to accounts[listNum-1] as
 * menuManager.selectedAccount. InitiliazeMenuList zeroes the parent scroller before ListProfiles
 * rebuilds. Update eases the scroller toward the selected row and copies that row's listNum onto
 * each ListElement in the profile menu.
 */
using UnityEngine;

public class ProfileList : MonoBehaviour 
{
	public Material[] darkSymbols;
	public Material[] lightSymbols;

	public GameObject accountPrefab;
	public ListElement newAccountElement;

	public MenuNavigator menuNavigator;

	public MenuList individualProfileMenu;

	ListElement previousElement;
	ListElement firstElement;

	void Update()
	{
		if(menuNavigator.selectedMenu == transform.parent.parent.gameObject.GetComponent<MenuList>())
		{
			// The target y is listNum*0.666, a fixed step; with t = deltaTime*30 the move snaps
			// below 30 fps.
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, new Vector3(0, menuNavigator.selectedElement.listNum * 0.666f, 0), Time.deltaTime * 30);
		}

		for(int i = 0; i < individualProfileMenu.transform.childCount; i ++)
		{
			if(individualProfileMenu.transform.GetChild(i).gameObject.GetComponent<ListElement>())
			{
				individualProfileMenu.transform.GetChild(i).gameObject.GetComponent<ListElement>().listNum = menuNavigator.selectedElement.listNum;
			}
		}
	}

	public void SelectMenuElement()
	{
		if(menuNavigator.selectedElement.listNum > 0)
		{
			// listNum 2 selects accounts[1]; at listNum 0 selectedAccount keeps its last value.
			MenuGlobals.menuManager.selectedAccount = AccountManager.accounts[menuNavigator.selectedElement.listNum - 1];
		}
	}

	public void InitiliazeMenuList()
	{
		transform.parent.localPosition = Vector3.zero;

		ListProfiles();
	}

	public void ListProfiles()
	{
		for(int i = 0; i < transform.childCount; i ++)
		{
			// Destroy takes effect at the end of the frame, so childCount and child indices stay
			// stable through this forward loop.
			if(transform.GetChild(i).gameObject.GetComponent<ListElement>() != newAccountElement)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}

		// With no accounts the new-account row wraps onto itself; otherwise these links are
		// replaced after the loop.
		newAccountElement.connectedUp = newAccountElement;
		newAccountElement.connectedDown = newAccountElement;
		AccountManager.LoadAccounts();
		for(int i = 0; i < AccountManager.accounts.Count; i ++)
		{
			float aspectRatio = (float)Screen.width / (float)Screen.height;
			
			float spacing = Map.map(aspectRatio, 1.77777f, 1, 0.666f, 0.47f);
			float xPos = Map.map(aspectRatio, 1.77777f, 1, -3, -2);

			// Rows are offset by one step, which leaves slot 0 at the top for the new-account row.
			GameObject profile = Instantiate(accountPrefab, transform.position + new Vector3(xPos, -((i + 1) * spacing), 0), Quaternion.identity) as GameObject;
			profile.GetComponent<TextMesh>().text = "    " + AccountManager.accounts[i].name;
			profile.transform.parent = transform;
			profile.GetComponent<ListElement>().listNum = i + 1;
			profile.GetComponent<ListElement>().connectedMenu = individualProfileMenu;
			// account.symbol indexes both material arrays and must be below their length.
			profile.GetComponent<ProfileListElement>().darkSymbol = this.darkSymbols[AccountManager.accounts[i].symbol];
			profile.GetComponent<ProfileListElement>().lightSymbol = this.lightSymbols[AccountManager.accounts[i].symbol];

			float localScale = Map.map(aspectRatio, 1.77777f, 1, 0.1f, 0.1f);
			profile.transform.localScale = Vector3.one * localScale;
			
			if(i == 0)
			{
				firstElement = profile.GetComponent<ListElement>();

				menuNavigator.selectedMenu.defaultElement = firstElement;
				menuNavigator.selectedElement = firstElement;
				// Makes the first account selectedAccount as soon as the list is built.
				SelectMenuElement();
				
				if(AccountManager.accounts.Count == 1)
				{
					// These self-links are replaced after the loop, which gives a two-entry ring
					// with the new-account row.
					firstElement.connectedUp = firstElement;
					firstElement.connectedDown = firstElement;
				}

			}
			else
			{
				profile.GetComponent<ListElement>().connectedUp = previousElement;
				previousElement.connectedDown = profile.GetComponent<ListElement>();
				
				// The last account wraps back to the first; the new-account entry is put between
				// them after the loop.
				if(i == AccountManager.accounts.Count - 1)
				{
					firstElement.GetComponent<ListElement>().connectedUp = profile.GetComponent<ListElement>();
					profile.GetComponent<ListElement>().connectedDown = firstElement;
				}
			}

			// After the first row becomes selected, so the selected row shows its light symbol.
			profile.GetComponent<ProfileListElement>().UpdateSymbols();

			previousElement = profile.GetComponent<ListElement>();

				
		}

		if(AccountManager.accounts.Count > 0)
		{
			newAccountElement.connectedUp = previousElement;
			newAccountElement.connectedDown = firstElement;
			previousElement.connectedDown = newAccountElement;
			firstElement.connectedUp = newAccountElement;
		}
	}
}
