/*
 * Handles a player ball's shove and the checks it can land. Update counts down the shared
 * `shoveTimer` and calls Shove when a human player presses A. Shove pushes the ball forward, adds
 * a decaying speed addition, plays effects and marks the replay frame. The two collision callbacks
 * read the same timer, so they only act during the first 0.25 seconds after a shove. During that
 * window, touching another ball pushes it, and if it is an opponent carrying an object it is made
 * to drop it and the shover gets a check.
 */
using UnityEngine;
using XInputDotNetPure;

public class BallShove : MonoBehaviour {
	
	/// <summary>
	/// Seconds of cooldown left. Zero means a shove is ready, and values above `shoveCooldown -
	/// 0.25` mark the window in which collisions count as checks.
	/// </summary>
	public float shoveTimer;
	private float shoveCooldown = 2;
	
	void Start () {
		shoveTimer = 0;
	}
	
	
	void Update () {
		if(shoveTimer > 0){
			// MoveTowards stops at exactly 0. A full 2-second cooldown therefore ends about 2
			// seconds after the shove, whatever the frame rate.
			shoveTimer = Mathf.MoveTowards(shoveTimer, 0, Time.deltaTime);
		}
		// joystickNum is one-based here, so player 1 reads pad index 0; phones above 8 have no
		// surrogate slot.
		if(!this.GetComponent<BallData>().AI && this.GetComponent<BallData>().playerData.joystickNum <= 8 && InputSurrogate.Instance.GetButtonDown(this.GetComponent<BallData>().playerData.joystickNum - 1, ControlButtons.A)){
			Shove();
		}
	}
	
	public void Shove(){
        // While paused or replaying, a shove does nothing and the cooldown is left untouched.
        if (Globals.gameManager.pauseMenuManager.paused || Globals.gameManager.replayManager.replaying) { return;  }

		// A ball that is carrying an object cannot shove.
		if(this.GetComponent<BallData>().carryObject != null){ return; }
		if(shoveTimer <= 0 && this.GetComponent<BallData>().canShove){
			// Setting the timer to 2 both starts the cooldown and opens the check window. The
			// collision handlers need timer > 1.75, so the window lasts 0.25 seconds.
			shoveTimer = shoveCooldown;
			this.GetComponent<Rigidbody2D>().AddForce(transform.up*250);
			// The addition starts at -700 and decays toward 0 at 400 per second, with no timer.
			// SpeedAddition.Update removes it after 700 / 400 = 1.75 seconds.
			this.GetComponent<BallData>().AddAdditionalSpeed(new SpeedAddition(-700, true, false, 400, 0));

			GameObject thrustParticle = (GameObject)Instantiate(Globals.gameManager.particleManager.thrustParticlePrefab, this.gameObject.transform.position, this.gameObject.transform.rotation);
			thrustParticle.GetComponent<ThrustParticles>().player = this.gameObject;
			Destroy(thrustParticle, 3);

			Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.thrustSound, 2, 0.75f, Random.Range(0.925f, 1), true, default(Vector3));

			this.GetComponent<BallVibrator>().presetVibrate(rumblePreset.Check);

			// Flags the shove on the replay state at the replay manager's current capture index.
			this.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].shove = true;
		}
	}

	void OnCollisionEnter2D(Collision2D collision2D){
        if (Globals.gameManager.replayManager.replaying) { return; }
        // The other object must have a BallData. Teammates and balls that carry nothing still get
        // pushed; they just don't drop anything.
        if (shoveTimer > (shoveCooldown - 0.25f) && collision2D.gameObject.GetComponent<BallData>()){
			// The push scales with the shover's own velocity. For example, a velocity of (10, 0)
			// gives a force of (180, 0) on the struck ball.
			Vector3 thrustForce = this.GetComponent<Rigidbody2D>().velocity*18;
			collision2D.gameObject.GetComponent<Rigidbody2D>().AddForce(thrustForce);
			// Only knocking an opponent's carried object loose counts as a check and raises the crowd more.
			if(collision2D.gameObject.GetComponent<BallData>().carryObject != null && collision2D.gameObject.GetComponent<BallData>().team != this.GetComponent<BallData>().team){
				collision2D.gameObject.GetComponent<BallHandling>().Drop(collision2D.gameObject.GetComponent<BallData>().carryObject, 0.175f, true);
				this.GetComponent<BallData>().playerData.checks ++;
				Globals.gameManager.cheeringManager.actionLevel += 0.2f;
				if(Random.value < 0.6f){
					Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3, 0.333f, 1, true, default(Vector3));
				}
			}else{
				if(Random.value < 0.25f){
					Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3, 0.2f, 1, true, default(Vector3));
				}
			}
			// This is added on every check on top of the branch above. A check that knocks an
			// object loose raises the action level by 0.275 in total.
			Globals.gameManager.cheeringManager.actionLevel += 0.075f;
			// Reuses the struck ball's own check particle system, turned to face the shover's
			// direction and moved 0.5 units along the shover's up, then emits 16 particles.
			collision2D.gameObject.GetComponent<BallParticles>().checkParticles.transform.rotation = this.transform.rotation;
			collision2D.gameObject.GetComponent<BallParticles>().checkParticles.transform.position = collision2D.transform.position + this.transform.up*0.5f;
			collision2D.gameObject.GetComponent<BallParticles>().checkParticles.Emit(16);
			Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.thrustHitSound, 2, 0.45f, Random.Range(0.9f, 1.05f), true, default(Vector3));

			// Records which ball was checked on the current replay frame.
			this.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].check = collision2D.gameObject.GetComponent<BallData>();

			collision2D.gameObject.GetComponent<BallVibrator>().presetVibrate(rumblePreset.CheckHit);
			this.GetComponent<BallVibrator>().presetVibrate(rumblePreset.CheckHit);
		}
	}
	
	/// <summary>
	/// Runs on every frame of an ongoing contact. A ball already touching an opposing carrier when
	/// the window opens can still knock the object loose, but unlike the enter handler it acts only
	/// on opposing carriers.
	/// </summary>
	void OnCollisionStay2D(Collision2D collision2D){
        if (Globals.gameManager.replayManager.replaying) { return; }
        if (shoveTimer > (shoveCooldown - 0.25f) && collision2D.gameObject.GetComponent<BallData>() && collision2D.collider.gameObject.GetComponent<BallData>().team != this.GetComponent<BallData>().team && collision2D.gameObject.GetComponent<BallData>().carryObject != null){
			collision2D.gameObject.GetComponent<BallHandling>().Drop(collision2D.gameObject.GetComponent<BallData>().carryObject, 0.175f, true);
			this.GetComponent<BallData>().playerData.checks ++;
			Vector3 thrustForce = this.GetComponent<Rigidbody2D>().velocity*18;
			collision2D.gameObject.GetComponent<Rigidbody2D>().AddForce(thrustForce);
			Globals.gameManager.cheeringManager.actionLevel += 0.2f;
			if(Random.value < 0.6f){
				Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3, 0.333f, 1, true, default(Vector3));
			}
			Globals.gameManager.cheeringManager.actionLevel += 0.075f;

			// Spawns a new particle prefab chosen by the struck ball's team color index. It is
			// parented to the struck ball so it moves with it and is removed after 5 seconds.
			GameObject checkParticles = (GameObject)Instantiate(Globals.gameManager.particleManager.checkParticlesPrefabs[(int)collision2D.gameObject.GetComponent<BallData>().team.teamColor], collision2D.gameObject.transform.position + this.transform.up*0.5f, this.transform.rotation);
			checkParticles.transform.Rotate(-90, 0, 0, Space.Self);
			checkParticles.transform.parent = collision2D.gameObject.transform;
			Destroy(checkParticles, 5);
			Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.thrustHitSound, 2, 0.45f, Random.Range(0.9f, 1.05f), true, default(Vector3));

			this.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].check = collision2D.gameObject.GetComponent<BallData>();

			collision2D.gameObject.GetComponent<BallVibrator>().presetVibrate(rumblePreset.CheckHit);
			this.GetComponent<BallVibrator>().presetVibrate(rumblePreset.CheckHit);
		}
	}
}
