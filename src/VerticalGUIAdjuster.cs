/*
 * Each frame pushes the top and bottom GUI objects apart vertically by the same amount, derived
 * from the screen aspect ratio.
 */
using UnityEngine;

public class VerticalGUIAdjuster : MonoBehaviour {
	public GameObject topGui;
	public GameObject bottomGui;
	
	// Update is called once per frame
	void Update () {
		// The ratio is passed to Map.map with 1.777 paired to 0 and 1.333 to 2.25.
		float sizeMultiplier					= Map.map((float)Screen.width/(float)Screen.height, 1.777f, 1.333f, 0, 2.25f);
		topGui.transform.localPosition			= new Vector3(0, sizeMultiplier, 0);
		bottomGui.transform.localPosition		= new Vector3(0, -sizeMultiplier, 0);
	}
}
