/*
 * On Start, replaces the four static skill arrays with new two-entry arrays set to 1; code holding
 * the old arrays keeps their values.
 */
using UnityEngine;

public class ResetAIDifficulties : MonoBehaviour 
{
	void Start()
	{
		AIDifficultyManager.skill_shooting = new int[2];
		AIDifficultyManager.skill_aggression = new int[2];
		AIDifficultyManager.skill_agility = new int[2];
		AIDifficultyManager.skill_goaltending = new int[2];

		for(int i = 0; i < 2; i ++)
		{
			AIDifficultyManager.skill_shooting[i] = 1;
			AIDifficultyManager.skill_aggression[i] = 1;
			AIDifficultyManager.skill_agility[i] = 1;
			AIDifficultyManager.skill_goaltending[i] = 1;
		}
	}
}
