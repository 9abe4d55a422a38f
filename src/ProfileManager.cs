using UnityEngine;
using System.Collections;

/// <summary>
/// Kept across scenes: the signed-in profile's state, the loading fader shown between scenes and
/// the save blade.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	public static ProfileManager Instance;
	public static bool playingWithoutSaving;

	public Fader loadingFader;
	public SaveBlade saveBlade;

	public string lastScene;
	public bool processing;
	public int associatedGamepadIDX;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Asks the platform for the signed-in user and loads their data; processing stays true until
	/// that is done.
	/// </summary>
	public void RequestSignIn()
	{
		processing = true;
		StartCoroutine(SignIn());
	}

	IEnumerator SignIn()
	{
		yield return null;
		Users.UsersManager.RefreshUsersList();
		bool signedIn = Users.UsersManager.IsSomeoneSignedIn;
		StartScreen start = FindObjectOfType<StartScreen>();
		// A load that fails asks to retry or to go on without saving.
		while (signedIn && !DataManager.Instance.Load() && start != null)
		{
			LoadingDataScreen prompt = start.loadingDataScreen.GetComponent<LoadingDataScreen>();
			prompt.gameObject.SetActive(true);
			prompt.PromptUser();
			while (prompt.gameObject.activeSelf)
				yield return null;
			if (!prompt.retryLoad)
			{
				playingWithoutSaving = true;
				break;
			}
		}
		processing = false;
		MenuManager menu = MenuGlobals.menuManager;
		if (menu == null)
			yield break;
		menu.userProfileDisplay.UpdateUser();
		// With nobody signed in, the notice leads back to the title, once the caller has taken its step.
		if (!signedIn)
		{
			yield return null;
			menu.notSignedIn.Activate();
		}
	}
}
