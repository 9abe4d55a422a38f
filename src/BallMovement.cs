using UnityEngine;

public class BallMovement : MonoBehaviour {
	public Vector2 forceVector;
	float forceModifier = 0.02f;

	void FixedUpdate () {
		// Do not perform input calculation when in replay
		if (Globals.gameManager.replayManager.replaying) {
			return;
		}

		// Apply this axis to our force
		if (GetComponent<BallData>().canMove) {
			// Force scales with input and totalSpeed; the charge slowdown lowers totalSpeed.
			forceVector = GetComponent<BallInput>().axis1Input * GetComponent<BallData>().totalSpeed;
		} else {
			// Cannot move! Counter-act our current velocity
			forceVector = -GetComponent<Rigidbody2D>().velocity;
		}

		// Mass is copied every step so BallData changes take effect at once.
		GetComponent<Rigidbody2D>().mass = GetComponent<BallData>().mass;
		
		// Don't bother while we have no input dude
		if (forceVector.magnitude > 0.0f) {
			GetComponent<Rigidbody2D>().AddForce(forceVector * forceModifier);
		}
	}
}
