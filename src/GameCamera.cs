/*
 * Each frame, places the orthographic camera according to the game state. Target practice uses a
 * fixed position with a zoom taken from the screen aspect ratio. A replay follows the puck at size
 * 8. The start countdown, and a finished match after one second, ease toward the arena's own zoom
 * and offset. Otherwise the camera frames the box around all visible balls, plus the puck when it
 * is loose, and a second perspective camera follows the same center. The y offset of -12 and z of
 * -20 are applied the same way in every following mode.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	
	float matchOverTimer;
	public AnimationCurve targetPracticeZoomCurve;
	public GameObject perspectiveCamera;
	float perspectiveZoom;
	float lerpSpeed = 10;
	
	// Update is called once per frame
	void Update () {
		if(Globals.gameManager.targetPractice){
			// For example, 1920 by 1080 gives 1.78, which selects the zoom from the curve.
			float aspectRatio = (float)Screen.width/(float)Screen.height;
			transform.position = new Vector3(20, -7, -30);
			GetComponent<Camera>().orthographicSize = targetPracticeZoomCurve.Evaluate(aspectRatio);
		}else{
			// Only increases while the match is over; nothing here resets it.
			if(Globals.gameManager.matchOver){
				matchOverTimer += Time.deltaTime;
			}
			// Bounds start inverted so the first visible ball sets them. If no ball is visible and
			// the puck is left out, they stay inverted and the camera holds its view.
			Vector2 min = new Vector2(Mathf.Infinity, Mathf.Infinity);
			Vector2 max = new Vector2(-Mathf.Infinity, -Mathf.Infinity);
			foreach(TeamData team in Globals.gameManager.teams){
				foreach(BallData ball in team.members){
					
					if(ball.visibleByCamera){
						if(ball.transform.position.x < min.x){
							min.x = ball.transform.position.x;
						}
						if(ball.transform.position.y < min.y){
							min.y = ball.transform.position.y;
						}
						if(ball.transform.position.x > max.x){
							max.x = ball.transform.position.x;
						}
						if(ball.transform.position.y > max.y){
							max.y = ball.transform.position.y;
						}
					}
				}
			}
			
			// The puck widens the box only when nobody carries it and the game is not an obstacle
			// course.
			if(Globals.gameManager.puck.GetComponent<Puck>().carryer == null && !Globals.gameManager.obstacleCourse){
				if(Globals.gameManager.puck.transform.position.x < min.x){
					min.x = Globals.gameManager.puck.transform.position.x;
				}
				if(Globals.gameManager.puck.transform.position.y < min.y){
					min.y = Globals.gameManager.puck.transform.position.y;
				}
				if(Globals.gameManager.puck.transform.position.x > max.x){
					max.x = Globals.gameManager.puck.transform.position.x;
				}
				if(Globals.gameManager.puck.transform.position.y > max.y){
					max.y = Globals.gameManager.puck.transform.position.y;
				}
			}
			
			//expand for screen aspect ratio
			float heightResult = Mathf.Abs(min.x - max.x)*Screen.height/Screen.width;
			if(Mathf.Abs(min.y - max.y) > heightResult){
				heightResult = Mathf.Abs(min.y - max.y);
			}
			
			if(Globals.gameManager.replayManager.replaying){
				GetComponent<Camera>().orthographicSize = 8;
				this.transform.position = Vector3.Lerp(transform.position, new Vector3(Globals.gameManager.puck.transform.position.x, Globals.gameManager.puck.transform.position.y-12, -20), Time.deltaTime*lerpSpeed*2);
			}else{
				if(Globals.gameManager.startCountdown > 0){
					GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, Globals.gameManager.currentArena.cameraZoom, Time.deltaTime*lerpSpeed);
					this.transform.position = Vector3.Lerp(transform.position, new Vector3(Globals.gameManager.currentArena.cameraOffset.x, Globals.gameManager.currentArena.cameraOffset.y-12, -20), Time.deltaTime*lerpSpeed);
				}else{
					if(Globals.gameManager.matchOver && matchOverTimer > 1){
						GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, Globals.gameManager.currentArena.cameraZoom, Time.deltaTime*lerpSpeed);
						this.transform.position = Vector3.Lerp(transform.position, new Vector3(Globals.gameManager.currentArena.cameraOffset.x, Globals.gameManager.currentArena.cameraOffset.y-12, -20), Time.deltaTime*lerpSpeed/4);
					}else if(min.x <= max.x){
						if(Globals.gameManager.obstacleCourse){
							// The obstacle course adds 5, giving a minimum size of 12 instead of
							// 7.
							GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, Mathf.Clamp(Map.map(heightResult, 5, 15, 7, 11), 7, Mathf.Infinity)+5, Time.deltaTime*lerpSpeed);
						}else{
							GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, Mathf.Clamp(Map.map(heightResult, 5, 15, 7, 12), 7, Mathf.Infinity), Time.deltaTime*lerpSpeed);
						}
						this.transform.position = Vector3.Lerp(transform.position, new Vector3((min.x+max.x)/2, (min.y+max.y)/2-12, -20), Time.deltaTime*lerpSpeed);

						// The height is clamped to at least 6.5 before being mapped from the 5–15
						// range onto -32 to -55. Larger groups push the perspective camera further
						// back.
						perspectiveZoom = Mathf.Lerp(perspectiveZoom, Map.map(Mathf.Clamp(heightResult, 6.5f, Mathf.Infinity), 5f, 15f, -32f, -55f), Time.deltaTime*lerpSpeed);
						Vector3 perspPosition = new Vector3((min.x+max.x)/2, (min.y+max.y)/2, 0);
						// The zoom is negative, so this places the camera behind the center along
						// its own forward direction.
						perspPosition += perspectiveCamera.transform.forward*perspectiveZoom;
						perspectiveCamera.transform.position = Vector3.Lerp(perspectiveCamera.transform.position, perspPosition, Time.deltaTime*lerpSpeed);
					}
				}
			}
		}
	}
}
