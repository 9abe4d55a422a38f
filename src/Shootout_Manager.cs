/*
 * Runs the shootout challenge as 10 shots taken by team 0's first member. Each round respawns all
 * team members, returns the puck to the origin with that shooter and sets a half-second countdown.
 * Update ends a round 3 seconds after puckReleased becomes true without a goal, or 2 seconds after
 * ScoreShot. A reset that finds one shot left ends the game and opens the challenge overlay.
 * Unlike goalie practice, player movement is never switched off between shots.
 */
using UnityEngine;

public class Shootout_Manager : MonoBehaviour {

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
		
		// Outside an active shootout challenge the manager disables and destroys itself, and
		// return skips the setup below.
		if (!(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.SHOOTOUT && ChallengeManager.isInChallenge)) {

			enabled = false;
			Destroy (gameObject);
			return;

		}

		Globals.gameManager.shootout = true;
		
		// As in goalie practice, 11 with a decrement before each round gives 10 rounds, counting
		// down from 10 to 1 on screen.
		shotsRemaining = 11;
		shotsScored = 0;
		shotsMissed = 0;
		
		ResetRound ();

		// ResetRound sets a 0.5-second countdown, so overwriting it afterward gives the first shot
		// 3 seconds instead.
		Globals.gameManager.startCountdown = 3;
		
	}
	
	public void ResetRound () {
		
		// The check runs before the decrement, so the reset that finds 1 ends the game rather than
		// starting an eleventh round.
		if (shotsRemaining > 1) {
			
			Globals.gameManager.startCountdown = 0.5f;
			
			for (int i = 0; i < Globals.gameManager.teams.Count; i++) {
				
				for (int ii = 0; ii < Globals.gameManager.teams[i].members.Count; ii++) {
					
					// Each member respawns at a random spawn point of its team with zero velocity
					// before the next shot.
					Globals.gameManager.teams[i].members[ii].GetComponent<BallDeathRespawn>().Respawn(Globals.gameManager.teams[i].GetRandomSpawnPoint().transform.position, false);	
					Globals.gameManager.teams[i].members[ii].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					
				}
				
			}
			
			// Releases the puck from any carrier before it is moved back to the origin.
			if (Globals.gameManager.puck.GetComponent<Puck>().carryer != null) {
				
				Globals.gameManager.puck.GetComponent<Puck>().carryer.GetComponent<BallHandling>().Drop(Globals.gameManager.puck, 0.1f, false);
				
			}
			
			Globals.gameManager.puck.transform.position = Vector3.zero;
			Globals.gameManager.puck.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			
			// Team 0's first member always shoots, so that member must exist.
			Globals.gameManager.teams[0].members[0].GetComponent<BallHandling>().Carry(Globals.gameManager.puck);
			
			shotsRemaining -= 1;
			
			timeSinceRelease = 0;
			puckReleased = false;
			
			timeSinceGoal = 0;
			goalScored = false;
			
		} else {
			
			puckReleased = false;
			// Later calls from Update after the last shot reach EndGame again, but its gameEnded
			// guard ignores them.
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
	
	public void ScoreShot () {
		
		// Counts at most one goal per round until ResetRound clears goalScored.
		if (!goalScored) {
			
			goalScored = true;
			
			Instantiate (Globals.gameManager.slideInMessageManager.goalMessage);
			
			ChallengeManager.challengeScore += 1;
			shotsScored += 1;
			
		}
		
	}
	
	void Update () {
		
		// A miss is counted after 3 seconds without a goal, and a scored round resets after 2
		// seconds.
		if (puckReleased && !goalScored) {
			
			timeSinceRelease += Time.deltaTime;
			
			if (timeSinceRelease > 3) {
				
				shotsMissed += 1;
				
				ResetRound ();
				
			}
			
		} else if (goalScored) {
			
			timeSinceGoal += Time.deltaTime;
			
			if (timeSinceGoal > 2) {
				
				ResetRound ();
				
			}
			
		}

		// While a countdown runs, a loose puck is returned to the shooter at the origin.
		if (Globals.gameManager.startCountdown > 0) {
			
			if (Globals.gameManager.puck.GetComponent<Puck>().carryer == null) {
				
				Globals.gameManager.puck.transform.position = Vector3.zero;
				
				Globals.gameManager.teams[0].members[0].GetComponent<BallHandling>().Carry(Globals.gameManager.puck);				
				Globals.gameManager.teams[0].members[0].transform.position = Vector3.zero;
				
			}
			
		}
		
		// The counter is hidden once the challenge overlay opens or the challenge is not a
		// shootout.
		if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.SHOOTOUT && !Globals.gameManager.challengeOverInfo.overlayOpen && ChallengeManager.isInChallenge) {
			
			shotsRemainingText.text = "Shots Remaining: " + shotsRemaining.ToString ();
			
		} else {
			
			shotsRemainingText.text = "";
			
		}
		
	}
	
}
