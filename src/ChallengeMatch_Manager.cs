/*
 * Holds a single static flag, challengeMatch, and has no behaviour of its own.
 */
using UnityEngine;

public class ChallengeMatch_Manager : MonoBehaviour {

	public static bool challengeMatch;

}
