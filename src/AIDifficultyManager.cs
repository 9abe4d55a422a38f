/*
 * Publishes per-team AI skill values as static arrays: Start allocates one slot per team, and
 * every frame Update copies team i's scroller value into slot i of all four skill arrays.
 */
using UnityEngine;

public class AIDifficultyManager : MonoBehaviour
{		
	public PlayerSelectionOptions_Scroller[] teamScrollers;
	
	public static int[] skill_shooting;
	public static int[] skill_aggression;
	public static int[] skill_agility;
	public static int[] skill_goaltending;	
	
	void Start () {
		skill_shooting = new int[2];
		skill_aggression = new int[2];
		skill_agility = new int[2];
		skill_goaltending = new int[2];
	}
	
	void Update () {
	
		for(int i=0;i<2;i++){
			skill_shooting[i] = teamScrollers[i].currentValue;
			skill_aggression[i] = teamScrollers[i].currentValue;
			skill_agility[i] = teamScrollers[i].currentValue;
			skill_goaltending[i] = teamScrollers[i].currentValue;
		}
	}
}
