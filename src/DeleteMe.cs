using UnityEngine;

public class DeleteMe : MonoBehaviour {
	public Color test3;
	// Use this for initialization
	void Start () {
		// Hue 2.333 is wrapped into 0 to 1 before converting back to a colour.
		Color test = Color.green;
		HSBColor test2 = new HSBColor(test);
		test2.h = 2.333f;
		while (test2.h >= 1f) {
			test2.h -= 1f;
		}
		print (test2.h + ", " + test2.s + ", " + test2.b);
		test3 = test2.ToColor();
	
	}
}
