using UnityEngine;

/// <summary>
/// ChallengeMenu_ResolutionAdjuster.cs
/// Created 5/9/2016.
/// This adjusts the camera size according to the resolution so all elements show.
/// </summary>

public class ChallengeMenu_ResolutionAdjuster : MonoBehaviour
{
	public AnimationCurve scaleCurve;
	private float currentRatio;

	void Update ()
	{
		// Height over width, so portrait-leaning screens give a larger value; the curve maps it to
		// the orthographic size that keeps all elements visible.
		currentRatio = (float)Screen.height/(float)Screen.width;
		GetComponent<Camera>().orthographicSize = scaleCurve.Evaluate(currentRatio);
	}
}
