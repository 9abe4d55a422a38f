/*
 * Unpauses, then forces timeScale to 1 because UnPause only restores the saved value. It loads the
 * challenge menu for any challenge mode and player selection otherwise.
 */
using UnityEngine;

public class PauseMenuQuitYes : MonoBehaviour
{
	public void Activate()
	{
		Globals.gameManager.pauseMenuManager.UnPause();
        Time.timeScale = 1f;
        if (Globals.gameManager.shootout || Globals.gameManager.goaliePractice || Globals.gameManager.obstacleCourse || Globals.gameManager.targetPractice || ChallengeMatch_Manager.challengeMatch)
        {
            Application.LoadLevel("LoadChallengeMenu");
        }
        else
        {
            Application.LoadLevel("LoadPlayerSelection");
        }
    }
}
