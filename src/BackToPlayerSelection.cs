/*
 * Loads the PlayerSelection scene whenever the menu navigator's selected element is this object's
 * ListElement.
 */
using UnityEngine;

public class BackToPlayerSelection : MonoBehaviour
{
	void Update()
	{
		if( MenuGlobals.menuManager.menuNavigator.selectedElement == GetComponent<ListElement>() )
		{
			Application.LoadLevel( "PlayerSelection" );
		}
	}
}
