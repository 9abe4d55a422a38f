/*
 * Swaps a loading view for a retry prompt and reports the answer through public flags. PromptUser
 * sets waitingForResponse and, once at least 2 seconds have been counted, hides loadingObject's
 * children and shows menuObject's. Submit/A sets retryLoad true and Cancel/B sets it false. Reset
 * then runs 0.1 s later: it restores the loading view, zeroes the timer and deactivates the
 * object.
 */
using UnityEngine;

public class LoadingDataScreen : MonoBehaviour
{
	public Transform loadingObject;
	public Transform menuObject;

	[HideInInspector]
	public bool retryLoad;

	[HideInInspector]
	public bool waitingForResponse;

	bool isMenu;
	float awakeTimer;

	void Update()
	{
		if(isMenu)
		{
			if(Input.GetButtonDown("Submit") || InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A))
			{
				retryLoad = true;
				waitingForResponse = false;
				Invoke("Reset", 0.1f);
			}

			if(Input.GetButtonDown("Cancel") || InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.B))
			{
				retryLoad = false;
				waitingForResponse = false;
				Invoke("Reset", 0.1f);
			}
		}
		else
		{
			awakeTimer += Time.deltaTime;

		}
	}

	public void PromptUser()
	{
		waitingForResponse = true;

		if(awakeTimer < 2f)
		{
			// If called at 0.5 s, PromptUser runs again 1.5 s later.
			Invoke("PromptUser", 2 - awakeTimer);
		}
		else
		{
			for(int i = 0; i < loadingObject.childCount; i ++)
			{
				loadingObject.GetChild(i).gameObject.SetActive(false);
			}
			
			for(int i = 0; i < menuObject.childCount; i ++)
			{
				menuObject.GetChild(i).gameObject.SetActive(true);
			}
			
			isMenu = true;
		}
	}

	void Reset()
	{
		awakeTimer = 0;
		
		for(int i = 0; i < loadingObject.childCount; i ++)
		{
			loadingObject.GetChild(i).gameObject.SetActive(true);
		}
		
		for(int i = 0; i < menuObject.childCount; i ++)
		{
			menuObject.GetChild(i).gameObject.SetActive(false);
		}
		
		isMenu = false;
		waitingForResponse = false;
		
		gameObject.SetActive(false);
	}
}
