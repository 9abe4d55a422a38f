/*
 * Sets the camera's orthographic size each frame from zoomCurve, evaluated at the screen's
 * width-to-height ratio.
 */
using UnityEngine;

public class CameraGUIAdjuster : MonoBehaviour {

    public AnimationCurve zoomCurve;

	void Update () {
        float aspectRatio = (float)Screen.width / Screen.height;
        GetComponent<Camera>().orthographicSize = zoomCurve.Evaluate(aspectRatio);
    }
}
