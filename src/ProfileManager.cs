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
		// With nobody signed in, play goes on with the data already held.
		if (Users.UsersManager.IsSomeoneSignedIn)
			DataManager.Instance.Load();
		processing = false;
	}
}
