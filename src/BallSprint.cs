/*
 * While a human player holds B and carries nothing, registers a single -700 speed addition on the
 * ball and applies a force against its velocity. Once any of those conditions stops holding, the
 * addition is removed.
 */
using UnityEngine;

public class BallSprint : MonoBehaviour {

	bool sprinting = false;
	SpeedAddition sprintSpeed;
	
	void Update () {
        if (Globals.gameManager.replayManager.replaying) { return; }

		sprinting = false;
		if(!this.GetComponent<BallData>().AI && this.GetComponent<BallData>().playerData.joystickNum <= 8 && InputSurrogate.Instance.GetButton(this.GetComponent<BallData>().playerData.joystickNum - 1, ControlButtons.B) && this.GetComponent<BallData>().carryObject == null){
			// The null check keeps it to one addition per hold rather than one per frame.
			if(sprintSpeed == null){
				sprintSpeed = new SpeedAddition(-700, false, false, 0, 0);
				this.GetComponent<BallData>().AddAdditionalSpeed(sprintSpeed);
			}
			sprinting = true;
			// The force opposes the velocity, scaled by 80 per second. At speed 10 and 60 fps that
			// is about 13.3 per frame.
			this.GetComponent<Rigidbody2D>().AddForce(-this.GetComponent<Rigidbody2D>().velocity*80*Time.deltaTime);
		}
		// Picking up an object mid-sprint also ends the sprint here. During replays Update returns
		// early, so the addition is neither added nor removed.
		if(!sprinting && sprintSpeed != null){
			this.GetComponent<BallData>().RemoveAdditionalSpeed(sprintSpeed);
			sprintSpeed = null;
		}
	}
}
