/*
 * Pushes its rigidbody downward each frame, with the force scaled by that frame's time.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {

	void Update () {
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, -1000f) * Time.deltaTime);
	}
}
