/*
 * Loads the saved accounts through the account manager when the scene starts.
 */
using UnityEngine;

public class LoadAccounts : MonoBehaviour
{
	void Start()
	{
		AccountManager.LoadAccounts();
	}
}
