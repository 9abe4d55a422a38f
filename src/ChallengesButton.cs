/*
 * A third of a second after being enabled, clears the challenge return flag and loads the
 * ChallengeMenu scene.
 */
using UnityEngine;

public class ChallengesButton : MonoBehaviour
{
	void OnEnable()
	{
		Invoke( "EnterChallengeMode", 0.333f );
	}

	public void EnterChallengeMode()
	{
        ChallengeMenu_Manager.comingFromChallenge = false;
        Application.LoadLevel("ChallengeMenu");
	}
}
