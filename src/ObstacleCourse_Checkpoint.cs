/*
 * Trigger on a course element's link object. When a ball enters, progress moves up to that
 * element's number only if it is higher. Both respawn points are then placed one unit behind the
 * current element, along the negative of its up vector.
 */
using UnityEngine;

public class ObstacleCourse_Checkpoint : MonoBehaviour {

	public ObstacleCourse_Element parentElement;

	void OnTriggerEnter2D (Collider2D c) {

		if (c.GetComponent<BallData>()) {
			
			// Progress never goes backward: entering an earlier checkpoint still moves the spawns
			// to the furthest element reached.
			if (parentElement.elementNumber > Globals.gameManager.obstacleCourseManager.currentElementNumber) {

				Globals.gameManager.obstacleCourseManager.currentElementNumber = parentElement.elementNumber;

				if (Globals.gameManager.obstacleCourseManager.currentElementNumber < 0) {

					Globals.gameManager.obstacleCourseManager.currentElementNumber = 0;

				}
				
			}

			for (int i = 0; i < Globals.gameManager.obstacleCourseManager.spawnPoints.Length; i++) {

				Globals.gameManager.obstacleCourseManager.spawnPoints[i].transform.position = Globals.gameManager.obstacleCourseManager.generator.elementList[Globals.gameManager.obstacleCourseManager.currentElementNumber].transform.position - Globals.gameManager.obstacleCourseManager.generator.elementList[Globals.gameManager.obstacleCourseManager.currentElementNumber].transform.up;

			}
			
		}
		
	}
	
}
