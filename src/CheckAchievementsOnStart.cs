/*
 * Defines a component whose Start callback contains no code.
 */
using UnityEngine;

public class CheckAchievementsOnStart : MonoBehaviour {
	
	void Start () {
	}
	
}
