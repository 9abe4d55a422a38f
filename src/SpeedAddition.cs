/*
 * Represents one speed change attached to a ball. Update can decay the speed toward 0 at
 * `decayRate` per second, count `timer` down in seconds, or both, and removes the addition from
 * `parentBall` when either reaches 0. `parentBall` must be set before Update runs with either flag
 * on.
 */
using UnityEngine;

public class SpeedAddition{

	public BallData parentBall;
	public float speed;
	public bool useDecay;
	public bool useTimer;
	public float decayRate;
	public float timer;

	public SpeedAddition(float speed_, bool useDecay_, bool useTimer_, float decayRate_, float timer_){
		speed = speed_; 
		useDecay = useDecay_;
		useTimer = useTimer_;
		decayRate = decayRate_;
		timer = timer_;
	}
	
	public void Update(){
		if(useDecay){
			// For example, -700 at a rate of 400 per second reaches 0 after 1.75 seconds and is
			// then removed.
			speed = Mathf.MoveTowards(speed, 0, Time.deltaTime*decayRate);
			if(speed == 0){
				parentBall.RemoveAdditionalSpeed(this);
			}
		}
		
		if(useTimer){
			// The timer counts real seconds down to exactly 0, independent of the speed value.
			timer = Mathf.MoveTowards(timer, 0, Time.deltaTime);
			if(timer == 0){
				parentBall.RemoveAdditionalSpeed(this);
			}
		}
	}
}
