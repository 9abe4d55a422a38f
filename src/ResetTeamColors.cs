/*
 * On Start, restores team 1 to blue and team 2 to red.
 */
using UnityEngine;

public class ResetTeamColors : MonoBehaviour 
{
	void Start()
	{
		ColorManager.team1Color = TeamColor.BLUE;
		ColorManager.team2Color = TeamColor.RED;
	}
}
