/*
 * Zooms the orthographic editor camera between size 3 and size 50 at 8 units per second while a
 * zoom input is held. Zoom in wins when both are held. The controls object is scaled between the
 * min and max scales according to the zoom, and the cursor camera is kept at the same size.
 */
using UnityEngine;

public class ArenaCreatorCamera : MonoBehaviour {
	public GameObject camTarget;
	public GameObject controls;
	public Camera cam;
	public Camera cursorCam;

	public Vector3 minControlScale;
	public Vector3 maxControlScale;

	void Update() {
		if (ArenaCreatorGlobal.arenaCreatorManager.inputs.zoomingIn) { cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, 3f, Time.deltaTime*8f); }
		else if (ArenaCreatorGlobal.arenaCreatorManager.inputs.zoomingOut) { cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, 50f, Time.deltaTime*8f); }
		// The lerp reads cursorCam's size before the next line copies the new size into it, so the
		// controls scale trails the zoom by one frame.
		controls.transform.localScale = Vector3.Lerp(minControlScale, maxControlScale, Map.map(cursorCam.orthographicSize, 3f, 50f, 0f, 1f));
		cursorCam.orthographicSize = cam.orthographicSize;
	}
}
