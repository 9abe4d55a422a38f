using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Lets a player catch, carry, charge and shoot the puck, and knock it off opposing carriers. The
/// puck is owned by one ball at a time, kept in step through BallData.carryObject and Puck.carryer.
/// </summary>
public class BallHandling : MonoBehaviour {
	public Vector3 screenPosition;
	public Vector2 vectorToMouse;

	float currentZRot;
	float targetZRot;

	// Carrying
	public float canCarryTimer;
	public float canCheckTimer;
	const float breakDistance = 1.5f;

	// Piston shoot
	public float ballCharge;
	const float ballChargeSpeed = 2.0f;
	public bool AICharging;

	public ParticleSystem ping;

	SpeedAddition chargeSlower;
	AudioSource chargeSound;

	// Surrogate shoot
	bool previousFlickAxisDownState;

	bool readyToShoot;
	float shootPower;
	float flickAxisDownLength;

	GameObject puckToShoot;

	void Start () {
		vectorToMouse = new Vector2();

		previousFlickAxisDownState = false;

		// Sort out our team-themed shot ping again
		Color color;
		color = ColorManager.GetColor(GetComponent<BallData>().team.teamColor);

		ping.startColor = color;
	}
	
	void Update () {
		// During a replay the recorded states drive the ball, so no live input, aiming or carrying
		// is processed here.
		if (Globals.gameManager.replayManager.replaying) {
			return;
		}

		// Handle joystick-specific inputs
		if (GetComponent<BallData>().AI == false) {
			if (Input.GetKeyDown(KeyCode.F) && GetComponent<BallData>().alive) {
				PingBall();
				GetComponent<BallVibrator>().presetVibrate(rumblePreset.PuckPing);
			}

			// Check if we're using mouse aiming
			if (GetComponent<BallInput>().axisName_x2 == ("Mouse X") && GetComponent<BallInput>().axisName_y2 == ("Mouse Y")) {
				// Screen-space offset from the mouse to this ball. Swapping and negating the
				// components below rotates it into the same frame the stick angle formula expects.
				screenPosition = Globals.gameManager.gameCam.GetComponent<Camera>().WorldToScreenPoint(transform.position) - Input.mousePosition;	
				// The mouse position is our current position offset - the mouse position at the time, because that gives us a resulting vector!

				vectorToMouse = new Vector2(screenPosition.y, -screenPosition.x);

				// Clamp to unit length so a far-away cursor aims like a fully tilted stick instead
				// of a larger input.
				if (vectorToMouse.magnitude > 1) {
					vectorToMouse = vectorToMouse.normalized;
				}

				GetComponent<BallInput>().axis2Input = vectorToMouse;
			}

			float rotationLerpSpeed = 25.0f;

			// Joystick numbers 1 to 8 are gamepads; anything higher is treated as a phone
			// controller looked up by joystickId.
			if (GetComponent<BallData>().playerData.joystickNum <= 8) {
				// Rotate in the direction that the axis is pointing when we have input
				if (GetComponent<BallInput>().axis2Input.magnitude > 0.2f) {
					// The axis provides us with an angle
					float tempZ = Mathf.Atan2(GetComponent<BallInput>().axis2Input.y, GetComponent<BallInput>().axis2Input.x) * Mathf.Rad2Deg + 180;

					// The aim stick wins over the movement stick; the 0.2 threshold stops a
					// resting stick from snapping the facing to zero.
					currentZRot = Mathf.LerpAngle(currentZRot, tempZ, Time.deltaTime * rotationLerpSpeed);
				} else if (GetComponent<BallInput>().axis1Input.magnitude > 0.2f) {
					float tempZ = Mathf.Atan2(GetComponent<BallInput>().axis1Input.y, GetComponent<BallInput>().axis1Input.x) * Mathf.Rad2Deg - 90;

					currentZRot = Mathf.LerpAngle(currentZRot, tempZ, Time.deltaTime * rotationLerpSpeed);
				}
			} else {
				// Smartphone input!
				Vector2 movementAxis = SmartphoneManager.GetControllerByID(GetComponent<BallData>().playerData.joystickId).movementAxis;
				Vector2 flickAxis = SmartphoneManager.GetControllerByID(GetComponent<BallData>().playerData.joystickId).flickAxis;

				if (flickAxis.magnitude > 5 && SmartphoneManager.GetControllerByID(GetComponent<BallData>().playerData.joystickId).flickAxisDown == false) {
					// A finished flick (large axis, finger released) snaps the facing at once with
					// no lerp, so the release direction is exact.
					currentZRot = Mathf.Atan2(flickAxis.x, -flickAxis.y) * Mathf.Rad2Deg + 180;
				} else if (movementAxis.magnitude > 0.2f) {
					currentZRot = Mathf.LerpAngle(currentZRot, Mathf.Atan2(movementAxis.y, movementAxis.x) * Mathf.Rad2Deg - 90, Time.deltaTime * rotationLerpSpeed);
				}
			}

			// Only the z angle is set; the carried puck sits along transform.up, so this rotation
			// is also the shot direction.
			transform.rotation = Quaternion.Euler(0, 0, currentZRot);
		}
		

		// Carrying
		if (GetComponent<BallData>().carryObject != null) {
			GetComponent<BallData>().playerData.holdTime += Time.deltaTime;

			if (Globals.gameManager.pauseMenuManager.paused == false) {
				bool chargeShot = false, regShot = false;

				if (GetComponent<BallData>().playerData.joystickNum <= 8) {
					// Surrogate indices run 0 to 7, hence the minus one. An AI that is not
					// charging counts as a regular release every frame.
					chargeShot = ((!GetComponent<BallData>().AI && InputSurrogate.Instance.GetButton(GetComponent<BallData>().playerData.joystickNum - 1, ControlButtons.B)) || AICharging);
					regShot = ((!GetComponent<BallData>().AI && InputSurrogate.Instance.GetButtonUp(GetComponent<BallData>().playerData.joystickNum - 1, ControlButtons.B)) || !AICharging);
				} else {
					// Smartphone input!
					chargeShot = (SmartphoneManager.GetControllerByID(GetComponent<BallData>().playerData.joystickId).flickAxisDown && flickAxisDownLength > 0.333f);
					// A regular shot fires on the frame after a short touch ends, using last
					// frame's down state.
					regShot = (previousFlickAxisDownState && !chargeShot);

					if (SmartphoneManager.GetControllerByID(GetComponent<BallData>().playerData.joystickId).flickAxisDown) {
						flickAxisDownLength += Time.deltaTime;
					} else {
						flickAxisDownLength = 0;
					}
					previousFlickAxisDownState = SmartphoneManager.GetControllerByID(GetComponent<BallData>().playerData.joystickId).flickAxisDown;
				}
				
				if (chargeShot)  {
					if (Globals.gameManager.startCountdown <= 0.0f) {
						// Charge starts at 0.5 and caps at 3. At 2 per second, a held button goes
						// from 0.5 to 3 in 1.25 seconds.
						ballCharge = Mathf.Clamp(ballCharge + Time.deltaTime * ballChargeSpeed, 0.5f, 3.0f);

						// Slow the player down via SpeedAddition
						if (chargeSlower == null) {
							// Created once per charge and removed in ResetCharge; a second
							// addition would stack the slowdown.
							chargeSlower = new SpeedAddition(-225, false, false, 0, 0);
							GetComponent<BallData>().AddAdditionalSpeed(chargeSlower);
						}

						// Start the charging sound
						if (!chargeSound) {
							chargeSound = Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.chargeSound, 5.0f, 1.0f, 1.0f, true, new Vector3());
						}

						// Vibrate to sort of say we're charging up
						if (!GetComponent<BallData>().AI) {
							BallVibrator bv = GetComponent<BallVibrator>();

							// Rumble grows with charge; at the cap of 3 the strength is about
							// 0.68.
							bv.customVibrate(rumbleMotor.LeftPalm, (ballCharge / 4.4f), (ballCharge / 4.4f), 200);
							bv.customVibrate(rumbleMotor.RightPalm, (ballCharge / 4.4f), (ballCharge / 4.4f), 200);
						}
					}
				} else if (regShot && ballCharge > 0.0f) {
					// Standard piston shot
					Shoot(GetComponent<BallData>().carryObject, 0.15f, ballCharge);
				}
			}

			
			// Dope quick shoot with a new button when you hold the piston shoot
			bool dopeShootJustPressed = false;

			if (GetComponent<BallData>().playerData.joystickNum <= 8) {
				// Phones have no quick-shot button; only gamepads can take this path.
				dopeShootJustPressed = !GetComponent<BallData>().AI && InputSurrogate.Instance.GetButtonDown(GetComponent<BallData>().playerData.joystickNum - 1, ControlButtons.A);
			}

			if (dopeShootJustPressed) {
				// Quick shot uses a fixed power of 1.25 regardless of charge.
				Shoot(GetComponent<BallData>().carryObject, 0.15f, 1.25f);
			}
		}

		if (canCarryTimer > 0.0f) {
			canCarryTimer -= Time.deltaTime;
		} if (canCheckTimer > 0.0f) {
			canCheckTimer -= Time.deltaTime;
		} if (Globals.gameManager.startCountdown > 0.0f) {
			// Charge cannot build before the start countdown ends; cleared every frame while it
			// runs.
			ballCharge = 0.0f;
		}
	}

	void OnCollisionEnter2D (Collision2D collision) {
		// Bug out of carrying if we're replaying
		if (Globals.gameManager.replayManager.replaying) {
			return;
		}

		// Check if the collider was the puck
		if(collision.gameObject.GetComponent<Puck>())
		{
            // Only a free puck can be picked up, and only by a ball holding nothing.
            if (collision.gameObject.GetComponent<Puck>().carryer == null && GetComponent<BallData>().carryObject == null) {
                // Pickup
                if (GetComponent<BallData>().canCarry && canCarryTimer <= 0.0f && !Globals.gameManager.roundOver) {
                    // Pick up the puck
                    Carry(collision.gameObject);

                    GetComponent<BallVibrator>().presetVibrate(rumblePreset.PickUp);
                }

                // Check if we got a disrespect
                if (collision.gameObject.GetComponent<Puck>().disrespecting && collision.gameObject.GetComponent<Puck>().carryer == null) {
                    // Disrespect on you (and your ancestors)!
                    Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.splatSound, 2.0f, 0.75f, UnityEngine.Random.Range(0.95f, 1.05f), true, new Vector3());
                    Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[UnityEngine.Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3.0f, 0.333f, 1.0f, true, new Vector3());
                    Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds[UnityEngine.Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3.0f, 0.333f, 1.0f, true, new Vector3());

                    GetComponent<BallDeathRespawn>().Kill(true);
                    GetComponent<BallDeathRespawn>().StartRespawn();

                    Globals.gameManager.cheeringManager.actionLevel += 1;
                    Globals.gameManager.slideInMessageManager.AddDisrespect(Globals.gameManager.teamThatJustScored.teamColor);

                    // Dope vibrate to tell us we got disrespected
                    GetComponent<BallVibrator>().presetVibrate(rumblePreset.Disrespect);
                }
		    } else if (GetComponent<BallData>().canCheck && canCheckTimer <= 0.0f && collision.gameObject.GetComponent<Puck>().carryer != null && collision.gameObject.GetComponent<Puck>().carryer.GetComponent<BallData>().team != GetComponent<BallData>().team) {
		        // Turbo check this dude
		        collision.gameObject.GetComponent<Puck>().carryer.GetComponent<BallHandling>().Drop(collision.gameObject, 0.25f, true);
		    }
        }
    }

	/// <summary>
	/// Clears charge, the slowdown and the looping charge sound; called on every shot and drop.
	/// </summary>
	public void ResetCharge() {
		ballCharge = 0.0f;

		if (chargeSlower != null) {
			GetComponent<BallData>().RemoveAdditionalSpeed(chargeSlower);

			chargeSlower = null;
		} if (chargeSound) {
			chargeSound.Stop();
			chargeSound.clip = null;
			chargeSound = null;
		}
	}

	public void Carry(GameObject puck) {
		if (puck == null) {
			return;
		}

		// Teammates stop colliding with the carried puck so they cannot knock it loose. Shoot and
		// Drop undo this.
		IgnoreTeam(GetComponent<BallData>().team, puck, true);

		// In a shootout after a goal, the puck is not carried, though collisions with this team
		// stay ignored.
		if (Globals.gameManager.shootout) {
			if (Globals.gameManager.shootoutManager.goalScored) {
				return;
			}
		}

		// Reset the puck's beingShotAtGoal if it had been
		if (puck.GetComponent<Puck>().beingShotAtGoal) {
			// If the last carryer was not on our own team, we just had an interception!
			if (puck.GetComponent<Puck>().lastCarryer.GetComponent<BallData>().team != GetComponent<BallData>().team) {
				GetComponent<BallData>().playerData.interceptions += 1;
			}

			puck.GetComponent<Puck>().beingShotAtGoal = false;
		}

		// Trigger passes on the puck if we almost found the puck
		if (puck.GetComponent<Puck>().lastLastCarryer != null) {
			// This is a pass if we were on the same team
			if (puck.GetComponent<Puck>().lastLastCarryer.GetComponent<BallData>().team == GetComponent<BallData>().team) {
				// Zero starts a pass timer for a same-team handoff; minus one marks it as not a
				// pass.
				puck.GetComponent<Puck>().passTimer = 0.0f;
			} else {
				// If we're not, then it won't count
				puck.GetComponent<Puck>().passTimer = -1.0f;
			}
		}

		GetComponent<BallData>().carryObject = puck;
		puck.GetComponent<Puck>().carryer = this.gameObject;
		puck.GetComponent<Puck>().lastLastCarryer = puck.GetComponent<Puck>().lastCarryer;

		// Align the puck on our middle
		puck.transform.position = transform.position;
		// A light, non-rotating puck follows the carrier without pushing it around.
		puck.GetComponent<Rigidbody2D>().fixedAngle = true;
		puck.GetComponent<Rigidbody2D>().mass = 0.01f;

		Globals.gameManager.cheeringManager.actionLevel += 0.05f;
	}

	/// <summary>
	/// Releases the puck at once, but the force is applied later in FixedUpdate through
	/// readyToShoot so it follows the carry position update.
	/// </summary>
	public void Shoot(GameObject puck, float cooldown, float power = 1) {
		// Rumble runs before any checks, so a shot that returns early still vibrates.
		GetComponent<BallVibrator>().presetVibrate(rumblePreset.Shoot);

		if (puck == null) {
			return;
		}

		// Collisions are restored before the pause and countdown checks, so an early return leaves
		// the puck carried but collidable.
		IgnoreTeam(GetComponent<BallData>().team, puck, false);

		if (Globals.gameManager.pauseMenuManager.paused == true) {
			return;
		}

		if (Globals.gameManager.startCountdown > 0.0f) {
			return;
		}

		puck.GetComponent<Rigidbody2D>().fixedAngle = false;
		puck.GetComponent<Rigidbody2D>().mass = puck.GetComponent<Puck>().mass;
		// Velocity is zeroed so the shot force is not added on top of the carry velocity.
		puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

		// Make shooting particles
		GameObject newShootParticles = Instantiate(Globals.gameManager.particleManager.shootParticlesPrefab, puck.transform.position - transform.up/3.0f + Vector3.forward/3.0f, transform.rotation) as GameObject;
		Destroy(newShootParticles, 5);

		ResetCharge();
		
		// Shooting is pretty improper
		Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.shootSound, 2.0f, 0.75f, UnityEngine.Random.Range(0.95f, 1.05f), true, new Vector3());

		GetComponent<BallData>().carryObject = null;
		puck.GetComponent<Puck>().carryer = null;
		// The same cooldown blocks both re-catching and checking, so the shooter cannot catch its
		// own shot.
		canCarryTimer = cooldown;
		canCheckTimer = cooldown;
		readyToShoot = true;
		shootPower = power;

		puckToShoot = puck;

		Globals.gameManager.cheeringManager.actionLevel += 0.075f;

		// Check if we're gonna score
		// This can be done by raycasting from our position toward any goal

		// First, check if we're within 10 units
		if (Vector3.Distance (transform.position, GetComponent<BallData>().team.otherGoalNode.transform.position) < 10) {
			int finalLayerMask = (1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("Spike")) | (1 << LayerMask.NameToLayer("Forcefield"));
			RaycastHit2D raycast = Physics2D.Linecast (transform.position + transform.forward, GetComponent<BallData>().team.otherGoalNode.transform.position, finalLayerMask);

			if (!raycast) {
				// Gonna score for damn sure! OOOOOOOOOOOOOOOHHHHHHHHHHHHHHHHHHHHHH!!!!!!!!!!!!!!
				if (UnityEngine.Random.value < 0.666f) {
					Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringOoohSounds [UnityEngine.Random.Range (0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 3.0f, 0.3f, 1.0f, true, new Vector3 ());
				}

				// We may have intercepted them if their team is different!
				puck.GetComponent<Puck>().beingShotAtGoal = true;
				// Marks a possible interception; a different-team catch within this window adds
				// one in Carry.
				puck.GetComponent<Puck>().beingShotAtGoalTimer = 2.0f;
			}
		}

		// Keep track of our action for replays
		GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].shoot = true;

		if (Globals.gameManager.shootout) {
			if (Globals.gameManager.startCountdown <= 0.0f) {
				Globals.gameManager.shootoutManager.puckReleased = true;
			}
		} if (Globals.gameManager.goaliePractice) {
			if (Globals.gameManager.startCountdown <= 0.0f) {
				Globals.gameManager.goaliePracticeManager.puckReleased = true;
			}
		}

		// 2015/03/13 fix - tempCooldown on self goals if we're colliding with our own goal
		if (CollidingWithOwnGoal()) {
			puck.GetComponent<Puck>().StartCoroutine(puck.GetComponent<Puck>().DisableSelfGoals());
		}
	}

	public void Drop(GameObject puck, float cooldown, bool addForce = true) {
		if (puck == null) {
			return;
		}

		IgnoreTeam(GetComponent<BallData>().team, puck, false);

		puck.GetComponent<Rigidbody2D>().fixedAngle = false;
		puck.GetComponent<Rigidbody2D>().mass = puck.GetComponent<Puck>().mass;

		if (addForce) {
			// The puck inherits the carrier's velocity times 10, capped at 75, so a fast run does
			// not throw it too hard.
			Vector3 dropForce = GetComponent<Rigidbody2D>().velocity * 10.0f;

			if (dropForce.magnitude > 75.0f) {
				dropForce = dropForce.normalized * 75.0f;
			}

			puck.GetComponent<Rigidbody2D>().AddForce(dropForce);
		}
		
		GetComponent<BallData>().carryObject = null;
		puck.GetComponent<Puck>().carryer = null;
		canCarryTimer = cooldown;
		canCheckTimer = cooldown;

		Globals.gameManager.cheeringManager.actionLevel += 0.075f;

		ResetCharge();

		if (Globals.gameManager.shootout) {
			if (Globals.gameManager.startCountdown <= 0.0f) {
				Globals.gameManager.shootoutManager.puckReleased = true;
			}
		} if (Globals.gameManager.goaliePractice) {
			if (Globals.gameManager.startCountdown <= 0.0f) {
				Globals.gameManager.goaliePracticeManager.puckReleased = true;
			}
		}
	}

	/// <summary>
	/// Waits one physics step so the force lands after the position set in FixedUpdate.
	/// </summary>
	public IEnumerator AddForceToPuck(Vector3 forceDirection, GameObject puck) {
		yield return new WaitForFixedUpdate ();

		puck.GetComponent<Rigidbody2D>().AddForce(forceDirection);
	}
	
	/// <summary>
	/// Switches collision between the puck and every ball on the given team, across all teams'
	/// member lists.
	/// </summary>
	private void IgnoreTeam (TeamData team, GameObject puck, bool ignore) {
		for (int i = 0; i < Globals.gameManager.teams.Count; ++i) {
			for (int j = 0; j < Globals.gameManager.teams[i].members.Count; ++j) {
				if (Globals.gameManager.teams[i].members[j].team == team) {
					Physics2D.IgnoreCollision(Globals.gameManager.teams[i].members[j].GetComponent<Collider2D>(), puck.GetComponent<Collider2D>(), ignore);
				}
			}
		}
	}

	void FixedUpdate () {
		// Set position of puck to be always in front of the ball
		Vector3 futurePos = transform.position + transform.up * 1.0f;
		// Keeps the puck on the ball's z plane; only x and y follow the facing.
		futurePos.z = transform.position.z;

		if (GetComponent<BallData>().carryObject != null) {
			GetComponent<BallData>().carryObject.GetComponent<Rigidbody2D>().MovePosition(futurePos);
			GetComponent<BallData>().carryObject.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;

			// Break the carry if we run too far away from it
			if (Vector2.Distance (GetComponent<BallData>().carryObject.transform.position, transform.position) > breakDistance) {
				Drop(GetComponent<BallData>().carryObject, 0.0f, true);
			}
		}

		// Runs once per shot; the force is along the facing, scaled by strength times power.
		if (readyToShoot) {
			readyToShoot = false;

			// Set the puck forward and shoot it at the right time
			puckToShoot.transform.position = futurePos;

			/* Shoot the puck and compensate the shot for however fast the ball
			 * is already going! */
			StartCoroutine(AddForceToPuck((futurePos - transform.position).normalized * GetComponent<BallData>().strength * shootPower, puckToShoot));
		}
	}

	void PingBall () {
		ping.Emit(5);
	}

	// 2015/03/13 - Self-goal fix, if they drop by colliding with their own net dude
	bool CollidingWithOwnGoal () {
		// Small 0.4 radius probe; a goal whose otherTeam is not this team counts as this ball's
		// own net.
		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 0.4f);

		for (int i = 0; i < cols.Length; ++i) {
			if (cols[i].gameObject.GetComponent<Goal>()) {
				if (cols[i].gameObject.GetComponent<Goal>().otherTeam != GetComponent<BallData>().team) {
					return true;
				}
			}
		}

		return false;
	}
}
