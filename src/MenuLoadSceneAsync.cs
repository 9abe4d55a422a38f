/*
 * Starts a scene load whenever the object is enabled, first turning off menu navigation. In
 * GameSelection with the AI notification showing, it opens the no-AI warning instead. Update then
 * waits for A/Space to start the game, or for B/Escape to close the warning, restore navigation
 * and go back one menu. BeginGame drops AI players in that same case, fades in the loading fader
 * and loads sceneName asynchronously after delay seconds.
 */
using UnityEngine;
using System.Collections;

public class MenuLoadSceneAsync : MonoBehaviour 
{
	public string sceneName;

	public float delay;

	void OnEnable()
	{
		StartCoroutine(TryToStartGame());
	}
	
	public IEnumerator TryToStartGame()
	{
		yield return 0;
		
		bool aiWarningShown = false;
	
		if(MenuGlobals.menuManager != null)
		{
			// Navigation stays off once the game begins; only the warning's cancel path turns it
			// back on.
			MenuGlobals.menuManager.menuNavigator.navigationActive = false;

			if(Application.loadedLevelName == "GameSelection" && MenuGlobals.menuManager.aiNotification.activeSelf)
			{
				aiWarningShown = true;
				MenuGlobals.menuManager.noAIWarning.open = true;
			}
		}
		
		if(!aiWarningShown)
		{
			BeginGame();
		}
	}
	
	void Update()
	{
		if(MenuGlobals.menuManager != null && MenuGlobals.menuManager.noAIWarning != null)
		{
			if(MenuGlobals.menuManager.noAIWarning.open)
			{
				if(InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A) || Input.GetKeyDown(KeyCode.Space))
				{
					MenuGlobals.menuManager.noAIWarning.open = false;
					BeginGame();
				}
				else if(InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.B) || Input.GetKeyDown(KeyCode.Escape))
				{
					MenuGlobals.menuManager.menuNavigator.navigationActive = true;
					MenuGlobals.menuManager.noAIWarning.open = false;
					MenuGlobals.menuManager.menuNavigator.PreviousMenu();
				}
			}
		}

	}
	
	public void BeginGame()
	{
		if(MenuGlobals.menuManager != null && Application.loadedLevelName == "GameSelection" && MenuGlobals.menuManager.aiNotification.activeSelf)
		{
			// Walks backwards so RemoveAt does not shift unvisited entries: with [AI, AI, human],
			// a forward loop would skip the second AI.
			for(int i = PlayerSelectionManager_V2.players.Count - 1; i >= 0; i --)
			{
				if(PlayerSelectionManager_V2.players[i].AI)
				{
					PlayerSelectionManager_V2.players.RemoveAt(i);
				}
			}
		}
		
		ProfileManager.Instance.loadingFader.FadeIn();

		StartCoroutine(LoadSceneAsync(sceneName));
	}

	private IEnumerator LoadSceneAsync (string sceneName)
	{		
		yield return new WaitForSeconds(delay);

		AsyncOperation async = Application.LoadLevelAsync(sceneName);

		while (!async.isDone)
		{
			yield return null;
		}
	}
	
}
