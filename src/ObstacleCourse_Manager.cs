/*
 * Sets up and scores the obstacle-course challenge. In the arena with this exact name, it
 * generates the course, gives 10 lives, parks the puck far off to one side, and takes the first
 * child of each of the arena's first two spawn points as the spawn points that checkpoints then
 * move. In any other arena the object destroys itself. EndGame records the deaths as the score and
 * opens the challenge overlay after 4 seconds.
 */
using UnityEngine;

public class ObstacleCourse_Manager : MonoBehaviour {

	public int currentElementNumber;
	public GameObject[] spawnPoints;

	public ObstacleCourse_Generator generator;

	public Material[] backgroundGradientMaterials;

	public GameObject finishText;

	public bool gameEnded;

	public TextMesh livesRemainingText;

	public int livesRemaining;

	public bool courseCompleted;

	void Start () {

		if (ArenaManager.arenaName == "0025_ObstacleCourse") {

			generator.GenerateLevel ();

			livesRemaining = 10;

			courseCompleted = false;

			Globals.gameManager.obstacleCourse = true;
			
			Globals.gameManager.puck.transform.position = new Vector3(-1000000, 0, 0);
			
			// spawnPoints must already have at least two slots, and each arena spawn point needs a
			// child.
			spawnPoints[0] = Globals.gameManager.currentArena.spawnPoints[0].transform.GetChild (0).gameObject;
			spawnPoints[1] = Globals.gameManager.currentArena.spawnPoints[1].transform.GetChild (0).gameObject;

		} else {

			Destroy (gameObject);

		}

	}
	
	/// <summary>
	/// gameEnded makes sure repeated end-zone entries finish the course only once.
	/// </summary>
	public void EndGame () {
		
		if (!gameEnded) {
			
			gameEnded = true;
			
			Instantiate (Globals.gameManager.slideInMessageManager.finishMessage);
			
			Globals.gameManager.soundManager.CreateSound (Globals.gameManager.soundManager.cheeringGoalSound, 8, 1, 1, true, default(Vector3));
			
			Globals.gameManager.cheeringManager.actionLevel = 2;

			// The score is the number of deaths: with 7 lives left it is 10 - 7 = 3.
			ChallengeManager.challengeScore = (10 - livesRemaining);
			
			Invoke ("SwitchToEndGameScene", 4f);
			
		}
		
	}
	
	public void SwitchToEndGameScene () {

		Globals.gameManager.challengeOverInfo.ShowChallengeInfoOverlay ();

	}

	void Update () {

		if (ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.OBSTACLECOURSE && !Globals.gameManager.challengeOverInfo.overlayOpen && ChallengeManager.isInChallenge) {
			
			// Shows deaths out of 10: with 10 lives left it reads 0/10.
			livesRemainingText.text = "Deaths: " + (10 - livesRemaining).ToString () + "/10";
			
		} else {
			
			livesRemainingText.text = "";
			
		}
		
	}

}
