using UnityEngine;

public class SuspendingResuming : MonoBehaviour {

	void Awake()
	{
		// Kept across scene loads so the suspend, resume and snap handlers stay active in every
		// scene.
		DontDestroyOnLoad (gameObject);
	}

    // In Unity, Suspending means the game is going to no longer be on screen and should save data.
    void Suspending()
    {
        // You should save the game at this time.
        DataManager.Instance.Save();
    }

    // When the "Suspending" function happens, you have only a few seconds to run your code.
    // Otherwise, the game is paused, closed, and reopens in a "Resume" state.
    // "Resuming" is where you should reopen stuff if you want the game's to appear as it was.
    void Resuming(double span)
    {
        // Users are walked only when at least one is signed in.
        if (Users.UsersManager.IsSomeoneSignedIn)
        {
            for (int i = 0; i < Users.UsersManager.Users.Count; i++)
            {
            }

        }
    }


    // Snap View is a feature Windows 8 does. The game automatically snaps into a small view on the side, like this one.
    // Useful for multitasking, or a music player, who wouldn't want to see it whenever.
    // Snap View Change methods below.
    void ResourceAvailabilityChangedEvent(bool amConstrained)
    {
        if (amConstrained)
        {
            // Game window is snapped.
        }
        else
        {
            // Game window is not snapped.
            if (Application.loadedLevelName == "MainMenu")
            {
                // Unsnapping on the main menu refreshes the displayed profile, which may have
                // changed while the window was constrained.
                MenuGlobals.menuManager.userProfileDisplay.UpdateUser();
            }
        }
    }
}
