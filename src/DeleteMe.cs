/*
 * Converts green to HSB form, forces its hue above one, wraps it back into range, prints the three
 * components and stores the result as a color.
 */
using UnityEngine;

public class DeleteMe : MonoBehaviour {
	public Color test3;
	// Use this for initialization
	void Start () {
		Color color = Color.green;
		HSBColor hsbColor = new HSBColor(color);
		hsbColor.h = 2.333f;
		// Subtracting whole turns keeps the hue in 0 to 1: 2.333 becomes 1.333, then 0.333, and
		// the loop stops.
		while (hsbColor.h >= 1f) {
			hsbColor.h -= 1f;
		}
		print (hsbColor.h + ", " + hsbColor.s + ", " + hsbColor.b);
		test3 = hsbColor.ToColor();
	
	}
}
