/*
 * Runs the match clock in timed mode. It counts timeLeft down while play is live, shows it as
 * minutes and seconds, and pulses, tints and beeps during the last ten seconds. When time passes
 * zero it ends target practice, starts sudden death on a tie, or declares a winner, plays effects
 * and schedules EndGame. EndGame settles wins and losses, copies each player's match stats to the
 * matching account, saves, and loads the MatchOver scene. gameEnded, beepSoundPlayed and
 * targetPracticeOver keep one-shot events from repeating while Update runs every frame.
 */
using UnityEngine;

public class GUI_Timer : MonoBehaviour
{
	public float timeLeft;

	public GameObject gameOverText;

	bool gameEnded;
	public AnimationCurve scalingEffectCurve;

	public AudioClip beepSound;
	bool beepSoundPlayed;

	bool targetPracticeOver;

	void Awake()
	{
		// Reset from the configured game length on every load; outside timed mode the text is
		// blanked once here and Update does nothing.
		timeLeft = GameTimerManager.gameLength;

		if (GameModeManager.gameMode != GameModeManager.GameMode.TIMED)
		{
			GetComponent<TextMesh>().text = string.Empty;
		}
	}

	public void EndGame()
	{
		//Give out medals to players who earned them
		Globals.gameManager.medalManager.AssignMedals();

		//Assign Wins and Losses before leaving game
		bool tie = true; //stays a tie if both teams have the same score
		// Only teams 0 and 1 are compared; equal scores leave tie true, and neither team's
		// wonMatch is set.
		if (Globals.gameManager.teams[0].score > Globals.gameManager.teams[1].score)
		{
			Globals.gameManager.teams[0].wonMatch = true;
			tie = false;
		}
		else if (Globals.gameManager.teams[0].score < Globals.gameManager.teams[1].score)
		{
			Globals.gameManager.teams[1].wonMatch = true;
			tie = false;
		}
		for (int i = 0; i < Globals.gameManager.teams.Count; i++)
		{
			for (int j = 0; j < Globals.gameManager.teams[i].members.Count; j++)
			{
				//Assign Wins/Losses and apply the match stats to the player's account
				if (!tie)
				{
					if (Globals.gameManager.teams[i].wonMatch)
					{
						Globals.gameManager.teams[i].members[j].playerData.wins++;
						Globals.gameManager.teams[i].members[j].playerData.winner = true;
					}
					else
					{
						Globals.gameManager.teams[i].members[j].playerData.losses++;
						Globals.gameManager.teams[i].members[j].playerData.winner = false;
					}
				}
				// Stats are applied even on a tie, and every account whose name matches the
				// player's account name receives them.
				for (int k = 0; k < AccountManager.accounts.Count; k++)
				{
					if (AccountManager.accounts[k].name == Globals.gameManager.teams[i].members[j].playerData.account.name)
					{
						AccountManager.accounts[k].ApplyStatsToAccount(Globals.gameManager.teams[i].members[j].playerData);
					}
				}
			}
		}

		//Save at the end of the game after updating any account data
		AccountManager.SaveAccounts();

		GoToMatchOverScreen();
	}

	public void GoToMatchOverScreen()
	{
		// The scene is loaded by name, so MatchOver must be listed in the build settings.
		Application.LoadLevel("MatchOver");
	}

	public void SuddenDeath()
	{
		gameOverText.SetActive(false);
		// Setting suddenDeath makes Update blank the timer text and stop counting, so play goes on
		// untimed.
		Globals.gameManager.suddenDeath = true;
		//sudden death message
		Instantiate(Globals.gameManager.slideInMessageManager.suddenDeathMessage);

		Globals.gameManager.ResetField(true);

		Globals.gameManager.TurnOffCountdownText();
	}
	
	void Update()
	{
		if (GameModeManager.gameMode == GameModeManager.GameMode.TIMED)
		{
			if (Globals.gameManager.suddenDeath)
			{
				GetComponent<TextMesh>().text = string.Empty;
			}
			else
			{
				string extraSeconds = string.Empty;
				// Pads single-digit seconds: with 65.3 seconds left, 65.3 % 60 is 5.3, so the text
				// reads 1:05 and not 1:5.
				if (timeLeft % 60 < 10)
					extraSeconds = "0";
				
				// The last-ten-seconds effect runs only during live play: not in a replay, after
				// the start countdown, and before the round ends.
				if (timeLeft <= 10 && !Globals.gameManager.replayManager.replaying && Globals.gameManager.startCountdown <= 0 && !Globals.gameManager.roundOver)
				{
					// timeLeft % 1 is the fraction of the current second, running from near 1 down
					// to 0 as time counts down; it drives the curve for a scale between 0.1 and
					// 0.15 and the white-to-red tint.
					transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one * Mathf.Lerp(0.1f, 0.15f, scalingEffectCurve.Evaluate(timeLeft % 1)), Time.deltaTime);
					GetComponent<TextMesh>().color = Color.Lerp(Color.white, Color.red, scalingEffectCurve.Evaluate(timeLeft % 1));
					// The beep plays once while the fraction is above 0.5 and rearms when it drops
					// to 0.5 or below, giving one beep per second.
					if (timeLeft % 1 > 0.5f)
					{
						if (!beepSoundPlayed)
						{
							Globals.gameManager.soundManager.CreateSound(beepSound, 0.5f, 1f, 1f);
							beepSoundPlayed = true;
						}
					}
					else
					{
						beepSoundPlayed = false;
					}
				}
				else
				{
					//reset timer appearance
					transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one * 0.1f, Time.deltaTime);
					GetComponent<TextMesh>().color = Color.white;
				}
				GetComponent<TextMesh>().text = ((int)(timeLeft / 60)) + ":" + extraSeconds + ((int)(timeLeft % 60));
				
				//Actual timer for the game
				if (Globals.gameManager.startCountdown <= 0 && !Globals.gameManager.roundOver)
					timeLeft -= Time.deltaTime;
				
				//Game over
				if (timeLeft < 0)
				{
					// targetPracticeOver makes this branch run once; EndTargetPractice then shows
					// the challenge overlay after 4 seconds.
					if (Globals.gameManager.targetPractice && !targetPracticeOver)
					{
						//End the current round
						Globals.gameManager.roundOver = true;

						//Show end of match information screen
						EndTargetPractice();
					}
					else
					{
						// gameEnded limits the sounds, the scheduling and the match-over message
						// to the first frame past zero, while the countdown-text call and
						// roundOver below repeat on every frame.
						if (!gameEnded)
						{
							//Buzzer sound
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.buzzerSound, 2f, 0.5f, 0.75f);
							gameEnded = true;

							//Applause sound
							Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.cheeringGoalSound, 8f, 0.4f, 1f);
							
							if (Globals.gameManager.teams[0].score == Globals.gameManager.teams[1].score)
							{
								if (!Globals.gameManager.targetPractice)
								{
									// On a tie, SuddenDeath runs after 3.5 seconds, resets the
									// field, and play resumes.
									Invoke("SuddenDeath", 3.5f);
								}
							}
							else
							{
								Globals.gameManager.matchOver = true;

								//Fireworks!
								if (Globals.gameManager.teams[0].score > Globals.gameManager.teams[1].score)
								{
									// The fireworks prefab is picked by the winning team's color
									// index and placed at that team's goal node.
									Instantiate(Globals.gameManager.particleManager.fireworksParticlesPrefabs[(int)Globals.gameManager.teams[0].teamColor], Globals.gameManager.currentArena.goalNodes[0].transform.position, Quaternion.Euler(0, 0, 0));
								}
								else if (Globals.gameManager.teams[0].score < Globals.gameManager.teams[1].score)
								{
									Instantiate(Globals.gameManager.particleManager.fireworksParticlesPrefabs[(int)Globals.gameManager.teams[1].teamColor], Globals.gameManager.currentArena.goalNodes[1].transform.position, Quaternion.Euler(0, 0, 0));
								}

								Globals.gameManager.musicManager.Invoke("FadeOutMusic", 4f);

								// EndGame runs after 7.5 seconds, following the music fade that
								// starts at 4 seconds.
								Invoke("EndGame", 7.5f);
							}
							Instantiate(Globals.gameManager.slideInMessageManager.matchOverMessage);
						}
						
						Globals.gameManager.TurnOffCountdownText();
						
						//End the current round
						Globals.gameManager.roundOver = true;
					}
				}
			}
		}
		
	}

	public void EndTargetPractice()
	{
		targetPracticeOver = true;
		Invoke("SwitchToEndGameScene", 4f);
	}

	public void SwitchToEndGameScene()
	{
		Globals.gameManager.challengeOverInfo.ShowChallengeInfoOverlay();
	}
}
