/*
 * Waits after being enabled for an A press; if profileWait is set, that press hides the user
 * profile display, marks play as unsaved and asks the profile manager for sign-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControllerWait : MonoBehaviour
{
    /// <summary>
    /// Raised by the coroutine and cleared by Update on the press; Update polls only while it is
    /// true.
    /// </summary>
    private bool waiting;
    public bool profileWait;

    void OnEnable()
    {
        StartCoroutine(WaitForPress());
    }

    void Update()
    {
        if(waiting)
        {
            if(InputSurrogate.Instance.GetButtonDown(-1, ControlButtons.A))
            {
                waiting = false;

                // The profile step also needs a profile display to exist; without one, the press
                // only ends the wait.
                if(profileWait && MenuGlobals.menuManager.userProfileDisplay != null)
                {
                    MenuGlobals.menuManager.userProfileDisplay.Hide();
                    ProfileManager.playingWithoutSaving = true;
                    ProfileManager.Instance.RequestSignIn();
                }
            }
        }
    }

    /// <summary>
    /// Only raises the flag and idles until Update clears it, ending the frame after the press.
    /// </summary>
    public IEnumerator WaitForPress()
    {
        waiting = true;

        while(waiting)
        {
            yield return null;
        }
    }
}
