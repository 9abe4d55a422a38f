/*
 * Eases the camera toward a tracked object each frame and lets the second stick's vertical axis
 * zoom the orthographic view within fixed bounds.
 */
using UnityEngine;

public class ArenaCamera : MonoBehaviour {

	public Transform trackingObject;
	private Vector3 targetPosition;
	public float yOffset = -14.1f; 
	public float followSpeed = 3f;
	public float zoomSpeed = 0.05f;
	public float minZoom = 11.2f;
	public float maxZoom = 2.1f;
	
	private void Update() {
		Vector3 origPosition = transform.position; // temporary copy
		// Only x and y follow the target while z stays the camera's own; with the default offset
		// the camera sits 14.1 units below the object.
		targetPosition = new Vector3 (trackingObject.transform.position.x, trackingObject.transform.position.y + yOffset, transform.position.z);
		// Each frame covers deltaTime*followSpeed of the remaining gap, e.g. 3/60 = 5% at 60 fps,
		// so the motion slows as it nears the target.
		transform.position = Vector3.Lerp(origPosition, targetPosition, Time.deltaTime * followSpeed);

		float orthoSize = GetComponent<Camera>().orthographicSize;
		// Axis values within 0.1 of zero are ignored, so a resting stick does not drift the zoom.
		if (Mathf.Abs(Input.GetAxis("Joystick2Y_ALL")) > 0.1f)
			orthoSize += zoomSpeed * Input.GetAxis("Joystick2Y_ALL");
		
		// The smaller maxZoom is the lower bound, so the size stays between 2.1 and 11.2.
		GetComponent<Camera>().orthographicSize = Mathf.Clamp(orthoSize, maxZoom, minZoom);
    }
}
