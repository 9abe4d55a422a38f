/*
 * Runs the goalie-practice challenge as a loop of shots. Each round respawns every team member,
 * returns the puck to the origin with team 1's first member, and turns off movement until
 * ActivatePlayers runs after the countdown. Update ends a round 2.25 seconds after puckReleased
 * becomes true without a goal, or 2.25 seconds after ScoreShot, and then calls ResetRound again. A
 * reset that finds one shot left on the counter ends the game and opens the challenge overlay. The
 * object removes itself unless the current challenge is goalie practice and a challenge is active.
 */
using UnityEngine;

public class GoaliePractice_Manager : MonoBehaviour {

	public int shotsRemaining;
	public int shotsScored;
	public int shotsMissed;
	public bool puckReleased;
	public float timeSinceRelease;
	
	public bool goalScored;
	public float timeSinceGoal;
	
	public GameObject goalText;
	
	public TextMesh shotsRemainingText;
	
	public bool gameEnded;

	void Start () {

		// Destroy removes the manager outside goalie practice, and return skips all setup below.
		if (!(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.GOALIEPRACTICE && ChallengeManager.isInChallenge)) {
			enabled = false;
			Destroy (gameObject);
			return;
		}

		Globals.gameManager.goaliePractice = true;
		
		// Starting at 11 and decrementing before each round gives 10 rounds: the first reset makes
		// it 10, and the reset that finds 1 ends the game.
		shotsRemaining = 11;
		shotsScored = 0;
		shotsMissed = 0;
		
		// The first round gets a 3-second countdown, and every later round gets 0.5.
		ResetRound (3);

	}
	
	/// <summary>
	/// Invoked by name from ResetRound to re-enable BallMovement on every member of every team once
	/// the countdown has passed.
	/// </summary>
	public void ActivatePlayers () {
		
		for (int i = 0; i < Globals.gameManager.teams.Count; i++) {
			
			for (int ii = 0; ii < Globals.gameManager.teams[i].members.Count; ii++) {
				
				Globals.gameManager.teams[i].members[ii].GetComponent<BallMovement>().enabled = true;
				
			}
			
		}
		
	}
	
	public void ResetRound (float countdown) {
		
		if (shotsRemaining > 1) {
			
			Globals.gameManager.startCountdown = countdown;
			
			for (int i = 0; i < Globals.gameManager.teams.Count; i++) {
				
				for (int ii = 0; ii < Globals.gameManager.teams[i].members.Count; ii++) {
					
					// Each member respawns at a random spawn point of its own team with zero
					// velocity, so no motion carries into the next shot.
					Globals.gameManager.teams[i].members[ii].GetComponent<BallDeathRespawn>().Respawn(Globals.gameManager.teams[i].GetRandomSpawnPoint().transform.position, false);	
					Globals.gameManager.teams[i].members[ii].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					
				}
				
			}
			
			// Releases the puck from any current carrier before it is reset to the origin and
			// handed to the shooter.
			if (Globals.gameManager.puck.GetComponent<Puck>().carryer != null) {
				
				Globals.gameManager.puck.GetComponent<Puck>().carryer.GetComponent<BallHandling>().Drop(Globals.gameManager.puck, 0.1f, false);
				
			}
			
			Globals.gameManager.puck.transform.position = Vector3.zero;
			Globals.gameManager.puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			
			// Team 1's first member takes every shot, so at least two teams are needed and team 1
			// must have a member.
			Globals.gameManager.teams[1].members[0].GetComponent<BallHandling>().Carry(Globals.gameManager.puck);
			
			shotsRemaining -= 1;
			
			timeSinceRelease = 0;
			puckReleased = false;
			
			timeSinceGoal = 0;
			goalScored = false;
			
			for (int i2 = 0; i2 < Globals.gameManager.teams.Count; i2++) {
				
				for (int ii2 = 0; ii2 < Globals.gameManager.teams[i2].members.Count; ii2++) {
					
					Globals.gameManager.teams[i2].members[ii2].GetComponent<BallMovement>().enabled = false;
					
				}
				
			}

			// With a countdown of 3, players move again after 4.15 seconds; with 0.5, after 1.65
			// seconds.
			Invoke ("ActivatePlayers", countdown + 1.15f);
			
		} else {
			
			// Update can keep calling ResetRound after the last shot, but EndGame's gameEnded
			// guard makes those later calls do nothing.
			puckReleased = false;
			EndGame ();
			
		}
		
	}
	
	public void EndGame () {
		
		if (!gameEnded) {
			
			gameEnded = true;
			
			Invoke ("SwitchToEndGameScene", 0);
			
		}
		
	}
	
	public void SwitchToEndGameScene () {

		Globals.gameManager.challengeOverInfo.ShowChallengeInfoOverlay ();

	}
	
	/// <summary>
	/// The goalScored guard counts at most one goal per round, and only ResetRound clears it.
	/// </summary>
	public void ScoreShot () {
		
		if (!goalScored) {
			
			goalScored = true;
			
			Instantiate (Globals.gameManager.slideInMessageManager.goalMessage);
			
			ChallengeManager.challengeScore += 1;
			shotsScored += 1;
			
		}
		
	}
	
	void Update () {
		
		if (puckReleased && !goalScored) {
			
			timeSinceRelease += Time.deltaTime;
			
			if (timeSinceRelease > 2.25f) {
				
				shotsMissed += 1;
				
				ResetRound (0.5f);
				
			}
			
		} else if (goalScored) {
			
			timeSinceGoal += Time.deltaTime;
			
			if (timeSinceGoal > 2.25f) {
				
				ResetRound (0.5f);
				
			}
			
		}

		// While a countdown runs, a puck with no carrier is put back at the origin with the
		// shooter, who is also moved there.
		if (Globals.gameManager.startCountdown > 0) {
			
			if (Globals.gameManager.puck.GetComponent<Puck>().carryer == null) {
				
				Globals.gameManager.puck.transform.position = Vector3.zero;
				
				Globals.gameManager.teams[1].members[0].GetComponent<BallHandling>().Carry(Globals.gameManager.puck);				
				Globals.gameManager.teams[1].members[0].transform.position = Vector3.zero;
				
			}
			
		}
		
		// The counter text is blanked once the challenge overlay is open.
		if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.GOALIEPRACTICE && ChallengeManager.isInChallenge && !Globals.gameManager.challengeOverInfo.overlayOpen) {
			
			shotsRemainingText.text = "Shots Remaining: " + shotsRemaining.ToString ();
			
		} else {
			
			shotsRemainingText.text = "";
			
		}
		
	}

}
