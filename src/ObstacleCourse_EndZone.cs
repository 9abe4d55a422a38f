/*
 * Marks the obstacle course as completed and ends it when any object carrying BallData enters this
 * trigger.
 */
using UnityEngine;

public class ObstacleCourse_EndZone : MonoBehaviour {
	
	void OnTriggerEnter2D (Collider2D c) {
		
		if (c.GetComponent<BallData>()) {
			
			Globals.gameManager.obstacleCourseManager.courseCompleted = true;

			Globals.gameManager.obstacleCourseManager.EndGame ();
			
		}
		
	}

}
