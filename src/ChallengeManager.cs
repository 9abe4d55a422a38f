/*
 * Static challenge state that the challenge managers read and write: the score, the current
 * challenge and whether a challenge is active.
 */
using UnityEngine;

public class ChallengeManager : MonoBehaviour {

	public static int currentController = 1;
	public static int challengeScore;
	public static int challengeBonus;

	public static Challenge currentChallenge;

	public static int accountNumber;

	public static bool isInChallenge;

}
