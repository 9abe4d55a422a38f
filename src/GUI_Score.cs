/*
 * Shows a team's score in the team's color, and shows nothing in target practice, obstacle course,
 * shootout or goalie practice.
 */
using UnityEngine;

public class GUI_Score : MonoBehaviour
{
	public TeamData team;

	void Start()
	{
		GetComponent<TextMesh>().color = ColorManager.GetColor(team.teamColor);
	}

	void Update()
	{
		// Checked every frame, so the text follows mode and score changes as they happen.
		if (Globals.gameManager.targetPractice || Globals.gameManager.obstacleCourse || Globals.gameManager.shootout || Globals.gameManager.goaliePractice)
		{
			GetComponent<TextMesh>().text = string.Empty;
		}
		else
		{
			GetComponent<TextMesh>().text = team.score.ToString();
		}
	}
}
