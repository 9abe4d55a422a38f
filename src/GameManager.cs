/*
 * Runs one match: NewGame builds the arena, spawns a ball for each selected player and resets the
 * field, and Update then runs a countdown that holds every ball still until it reaches zero and
 * calls StartGame. ScoreGoal credits the scoring team and player stats, decides whether the match
 * is over, shows a slide-in message and schedules EndRound, which removes fireworks and starts the
 * replay. EndMatch, once matchOver is set, either shows the challenge overlay or assigns medals,
 * writes wins and losses into accounts and loads the MatchOver scene. ResetField and Update share
 * startCountdown and currentCountdownMessage, and InitilizeArena must run before ResetField
 * because respawning uses the spawn points it assigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	public GameObject puck;
	public GameObject gameCam;
	public List<TeamData> teams;
	public bool roundOver = false;
	public bool matchOver = false;
	
	public PathfindingManager pathfindingManager;
	
	public GameObject ballPrefab;
	
	public bool suddenDeath = false;
	public GameObject suddenDeathText;
	public GameObject disrespectText;
	
	public GameObject[] arenas;
	public GameObject[] arenaPrefabs;
	public Arena currentArena;
	
	public TextMesh countdownText;
	public float startCountdown = 3.0f;
	private int currentCountdownMessage = 3;
	
	public ParticleManager particleManager;
	public SoundManager soundManager;
	public MusicManager musicManager;
	public CheeringManager cheeringManager;
	public PauseMenu pauseMenuManager;
	public MedalManager medalManager;
	public ReplayManager replayManager;
	
	public BloodSplatterManager bloodSplatterManager;
	
	public TargetPractice_Manager targetPracticeManager;
	public TargetPractice_Generator targetPracticeGenerator;
	
	public ObstacleCourse_Manager obstacleCourseManager;
	
	public Shootout_Manager shootoutManager;
	
	public BallMaterialManager ballMaterialManager;
	
	public ChallengeOver_Info challengeOverInfo;
	public GoaliePractice_Manager goaliePracticeManager;
	public GoalMaterialManager goalMaterialManager;
	
	public SlideInMessageManager slideInMessageManager;

	public BallFallDummyManager ballFallDummyManager;
	
	public GUI_Timer guiTimer;

	public Color lightGreyColor;
	public Color darkGreyColor;

	public GameObject fireworksInstance = null;

	public BallData mainPlayer;

	public TeamData teamThatJustScored;

	public bool targetPractice;
	public bool obstacleCourse;
	public bool shootout;
	public bool goaliePractice;
	public bool arenaCreator;
	
	// Use this for initialization
	public void NewGame () {
		// Cleared so that EndRound only destroys fireworks created during this match.
		fireworksInstance = null;
		// Without a player list there is nothing to spawn, so the PHL_Tag scene is loaded instead
		// of building a match.
		if(PlayerSelectionManager_V2.players == null)
		{
			Application.LoadLevel("PHL_Tag");
		}
		else
		{
			ProfileManager.Instance.loadingFader.FadeOut();

			// Order matters: the arena assigns each team's spawn points, SpawnPlayers fills each
			// team's member list, and ResetField then respawns those members at those points.
			InitilizeArena();
			SpawnPlayers();
			
			ResetField();
		}
	}

	public void InitilizeArena ()
	{
		// Loads the prefab at "Arenas/" plus the selected arena name from Resources, instantiates
		// it and keeps its Arena component.
		currentArena = ( Instantiate( Resources.Load("Arenas/"+ArenaManager.arenaName) as GameObject) as GameObject ).GetComponent<Arena>();

		// Only children carrying a CustomArenaSpawner are built from
		// ArenaCreatorManager.currentArena, and arenaCreator is set only when such a child exists
		// and the game came from the arena creator.
		for(int i = 0; i < currentArena.transform.childCount; i++)
		{
			if(currentArena.transform.GetChild(i).GetComponent<CustomArenaSpawner>())
			{
				currentArena.transform.GetChild(i).GetComponent<CustomArenaSpawner>().SpawnMesh(ArenaCreatorManager.currentArena, false);
				currentArena.transform.GetChild(i).GetComponent<CustomArenaSpawner>().SpawnElements(ArenaCreatorManager.currentArena, false, false);
				currentArena.transform.GetChild(i).GetComponent<CustomArenaSpawner>().SpawnColliders(ArenaCreatorManager.currentArena);
				currentArena.transform.GetChild(i).GetComponent<CustomArenaSpawner>().AssignBackgroundColor(ArenaCreatorManager.currentArena);
				
				if(ArenaCreatorManager.comingFromArenaCreator)
				{
					arenaCreator = true;
				}
			}
		}
		
		teams[0].teamColor = ColorManager.team1Color;
		teams[1].teamColor = ColorManager.team2Color;
		
		currentArena.Initialize();
		pathfindingManager = currentArena.pathfindingManager;
		// The mask ORs one bit per layer, so if Wall were layer 8 and Spike layer 9 those two
		// would give 256 | 512 = 768, with Forcefield's bit added the same way.
		pathfindingManager.CalculatePathfindingMesh(1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Spike") | 1 << LayerMask.NameToLayer("Forcefield"));
		
		// Index 0 of each arena array belongs to teams[0] and index 1 to teams[1]; otherGoalNode
		// is crossed so each team also holds the opponent's goal.
		teams[0].spawnPoints = currentArena.spawnPoints[0];
		teams[0].goalNode = currentArena.goalNodes[0];
		teams[0].otherGoalNode = currentArena.goalNodes[1];
		teams[0].goalieNodes = currentArena.goalieNodes[0];
		
		teams[1].spawnPoints = currentArena.spawnPoints[1];
		teams[1].goalNode = currentArena.goalNodes[1];
		teams[1].otherGoalNode = currentArena.goalNodes[0];
		teams[1].goalieNodes = currentArena.goalieNodes[1];
		
		teams[0].goalText.GetComponent<TextMesh>().color = ColorManager.GetColor(ColorManager.team1Color);
		teams[1].goalText.GetComponent<TextMesh>().color = ColorManager.GetColor(ColorManager.team2Color);
	}
	
	public void SpawnPlayers ()
	{
		foreach(PlayerData p in PlayerSelectionManager_V2.players)
		{
			// Every ball starts at the origin; its real position comes from the respawn in
			// ResetField.
			GameObject newPlayer = Instantiate(ballPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			
			// AI skills are read from AIDifficultyManager by team index, so all AI balls on one
			// team get the same skill values.
			if(p.AI) //if is AI...
			{
				newPlayer.GetComponent<BallData>().robotIndicator.SetActive(true);
				newPlayer.GetComponent<BallAI_v2>().enabled = true;
				newPlayer.GetComponent<BallMovement>().enabled = true;
				newPlayer.GetComponent<BallData>().AI = true;
				newPlayer.GetComponent<BallData>().baseSpeed = 600f;
				newPlayer.GetComponent<BallAI_v2>().skill_aggression = AIDifficultyManager.skill_aggression[p.team];
				newPlayer.GetComponent<BallAI_v2>().skill_agility = AIDifficultyManager.skill_agility[p.team];
				newPlayer.GetComponent<BallAI_v2>().skill_goaltending = AIDifficultyManager.skill_goaltending[p.team];
				newPlayer.GetComponent<BallAI_v2>().skill_shooting = AIDifficultyManager.skill_shooting[p.team];
			}
			else //is real player...
			{
				// With more than one human player, mainPlayer ends up as the last human in the
				// list.
				mainPlayer = newPlayer.GetComponent<BallData>();
				
				newPlayer.GetComponent<BallData>().robotIndicator.SetActive(false);
				newPlayer.GetComponent<BallAI_v2>().enabled = false;
				newPlayer.GetComponent<BallMovement>().enabled = true;
				newPlayer.GetComponent<BallData>().AI = false;
				newPlayer.GetComponent<BallData>().baseSpeed = 600f;
				
				// joystickNum 0 means keyboard and mouse, -1 means the "_ALL" axes shared by every
				// controller, and any other value picks a per-pad suffix; charge and sprint are
				// bound to the same buttons in every branch.
				if(p.joystickNum == 0) //keyboard
				{
					newPlayer.GetComponent<BallInput>().axisName_x1 = "HorizontalKeyboard";
					newPlayer.GetComponent<BallInput>().axisName_y1 = "VerticalKeyboard";
					
					newPlayer.GetComponent<BallInput>().axisName_x2 = "Mouse X";
					newPlayer.GetComponent<BallInput>().axisName_y2 = "Mouse Y";
					
					newPlayer.GetComponent<BallInput>().buttonName_shoot = "ShootKeyboard";
					newPlayer.GetComponent<BallInput>().buttonName_shootAlt = "ShootKeyboard";
					
					newPlayer.GetComponent<BallInput>().buttonName_charge = "ChargeKeyboard";
					newPlayer.GetComponent<BallInput>().buttonName_chargeAlt = "ChargeKeyboard";
					
					newPlayer.GetComponent<BallInput>().buttonName_sprint = "ChargeKeyboard";
					newPlayer.GetComponent<BallInput>().buttonName_sprintAlt = "ChargeKeyboard";
					
					newPlayer.GetComponent<BallInput>().buttonName_callPass = "CallPassKeyboard";
				}
				else if(p.joystickNum == -1) //all controllers
				{
					newPlayer.GetComponent<BallInput>().axisName_x1 = "Joystick1X_ALL";
					newPlayer.GetComponent<BallInput>().axisName_y1 = "Joystick1Y_ALL";
					
					newPlayer.GetComponent<BallInput>().axisName_x2 = "Joystick2X_ALL";
					newPlayer.GetComponent<BallInput>().axisName_y2 = "Joystick2Y_ALL";
					
					newPlayer.GetComponent<BallInput>().buttonName_shoot = "R1_ALL";
					newPlayer.GetComponent<BallInput>().buttonName_shootAlt = "A_ALL";
					
					newPlayer.GetComponent<BallInput>().buttonName_charge = "L1_ALL";
					newPlayer.GetComponent<BallInput>().buttonName_chargeAlt = "B_ALL";
					
					newPlayer.GetComponent<BallInput>().buttonName_sprint = "L1_ALL";
					newPlayer.GetComponent<BallInput>().buttonName_sprintAlt = "B_ALL";
					
					newPlayer.GetComponent<BallInput>().buttonName_callPass = "Lstick_ALL";
				}
				else //single joystick by number
				{
					// For example joystickNum 2 gives axis "Joystick1X_P2" and shoot button
					// "R1_P2".
					newPlayer.GetComponent<BallInput>().axisName_x1 = "Joystick1X_P"+p.joystickNum.ToString();
					newPlayer.GetComponent<BallInput>().axisName_y1 = "Joystick1Y_P"+p.joystickNum.ToString();
					
					newPlayer.GetComponent<BallInput>().axisName_x2 = "Joystick2X_P"+p.joystickNum.ToString();
					newPlayer.GetComponent<BallInput>().axisName_y2 = "Joystick2Y_P"+p.joystickNum.ToString();
					
					newPlayer.GetComponent<BallInput>().buttonName_shoot = "R1_P"+p.joystickNum.ToString();
					newPlayer.GetComponent<BallInput>().buttonName_shootAlt = "A_P"+p.joystickNum.ToString();
					
					newPlayer.GetComponent<BallInput>().buttonName_charge = "L1_P"+p.joystickNum.ToString();
					newPlayer.GetComponent<BallInput>().buttonName_chargeAlt = "B_P"+p.joystickNum.ToString();
					
					newPlayer.GetComponent<BallInput>().buttonName_sprint = "L1_P"+p.joystickNum.ToString();
					newPlayer.GetComponent<BallInput>().buttonName_sprintAlt = "B_P"+p.joystickNum.ToString();
					
					newPlayer.GetComponent<BallInput>().buttonName_callPass = "Lstick_P"+p.joystickNum.ToString();
				}
			}
			
			// Team 0 gets the red obstruction layer and team 1 the blue one; any other team value
			// keeps the prefab's layer.
			if(p.team == 0) //if red team 
			{
				newPlayer.GetComponent<BallData>().obstructionCollider.layer = LayerMask.NameToLayer("RedTeamObstruction");
			}
			else if(p.team == 1)
			{
				newPlayer.GetComponent<BallData>().obstructionCollider.layer = LayerMask.NameToLayer("BlueTeamObstruction");
			}
			
			newPlayer.GetComponent<BallData>().playerData = p;
			// p.team indexes teams here and the AI skill arrays above, so it has to be a valid
			// index into both.
			newPlayer.GetComponent<BallData>().team = teams[p.team];
			// The team color enum is cast to int and used as an index into ballMaterials.
			newPlayer.GetComponent<BallData>().ballMesh.GetComponent<MeshRenderer>().material = Globals.gameManager.ballMaterialManager.ballMaterials[(int)p.teamColor];
			
			// robotSymbol is recolored inside the loop, so it only changes when symbols has at
			// least one entry.
			for(int a = 0; a < newPlayer.GetComponent<BallSymbol>().symbols.Length; a++)
			{
				newPlayer.GetComponent<BallSymbol>().symbols[a].GetComponent<MeshRenderer>().material = Globals.gameManager.ballMaterialManager.ballMaterials[(int)p.teamColor];
				newPlayer.GetComponent<BallSymbol>().robotSymbol.GetComponent<MeshRenderer>().material = Globals.gameManager.ballMaterialManager.ballMaterials[(int)p.teamColor];
			}
			
			// Joining the member list is what makes this ball part of respawning, the countdown
			// freeze, StartGame and the end-of-match stats.
			teams[p.team].members.Add(newPlayer.GetComponent<BallData>());
		}
	}
	
	public void ResetField (bool suddenDeath_ = false)
	{
		// In target practice the puck and players are left where they are and only the
		// sudden-death text is hidden.
		if(targetPractice)
		{
			DisableSuddenDeathText();
			return;
		}
		
		puck.GetComponent<Puck>().ResetPuck();
		foreach(TeamData t in teams)
		{
			foreach(BallData b in  t.members)
			{
				b.team = t;
				// The random offset of up to 0.4 on x and y keeps balls that draw the same spawn
				// point from landing on exactly the same spot.
				b.GetComponent<BallDeathRespawn>().Respawn( t.GetRandomSpawnPoint().transform.position + new Vector3( Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0),true);
			}
			t.goalText.SetActive(false);
		}
		
		Invoke ("DisableSuddenDeathText", 2.5f);
		
		disrespectText.SetActive(false);
		Globals.gameManager.slideInMessageManager.ResetDisrespect();
		
		teamThatJustScored = null;
		roundOver = false;
		// Resetting to 3 lets Update show the three, two, one messages again.
		currentCountdownMessage = 3;
		
		// Sudden death lengthens the countdown to 5.5 s and delays the beep by 2.5 s; Update's
		// first message appears once startCountdown drops below 3, which is also 2.5 s in, so beep
		// and messages line up as in a normal 3 s countdown.
		if(suddenDeath_)
		{
			startCountdown = 5.5f;
			Invoke ("BeginBeepCountdown", 2.5f);
		}
		else
		{
			startCountdown = 3.0f;
			BeginBeepCountdown();
		}
	}
	
	public void BeginBeepCountdown ()
	{
		Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.beepCountdown, 5f, 0.575f, 1f, true);
	}
	
	public void DisableSuddenDeathText ()
	{
		suddenDeathText.SetActive(false);
	}
	
	/// <summary>
	/// Called by Update when the countdown reaches zero; it lifts the freeze on every member of
	/// every team.
	/// </summary>
	public void StartGame ()
	{
		foreach(TeamData t in teams)
		{
			foreach(BallData b in t.members)
			{
				b.canMove = true;
				b.canShove = true;
			}
		}
	}
	
	public void TurnOffCountdownText ()
	{
		countdownText.text = string.Empty;
	}
	
	/// <summary>
	/// otherTeam is the team credited with the goal, and it is also stored as teamThatJustScored
	/// until the next ResetField.
	/// </summary>
	public void ScoreGoal(TeamData otherTeam, Goal.GoalType goalType)
	{
		roundOver = true;
		
		teamThatJustScored = otherTeam;
		
		otherTeam.score++;
		
		foreach(TeamData t in teams)
		{
			foreach(BallData b in t.members)
			{
				// Once a goal is in, no ball may carry the puck for the rest of the round.
				b.canCarry = false;
			}
		}
		
		// If the last carrier was on the scoring team it earns a goal, and the carrier before it
		// earns an assist when it is a different ball on that team; otherwise the last carrier
		// gets a self-goal. With no recorded carrier no player stat changes.
		if(puck.GetComponent<Puck>().lastCarryer != null)
		{
			//goal
			if(puck.GetComponent<Puck>().lastCarryer.GetComponent<BallData>().team == otherTeam)
			{
				puck.GetComponent<Puck>().lastCarryer.GetComponent<BallData>().playerData.goals++;
				
				//assist
				if(puck.GetComponent<Puck>().lastLastCarryer != null)
				if(puck.GetComponent<Puck>().lastCarryer != puck.GetComponent<Puck>().lastLastCarryer && puck.GetComponent<Puck>().lastLastCarryer.GetComponent<BallData>().team == otherTeam)
				{
					puck.GetComponent<Puck>().lastLastCarryer.GetComponent<BallData>().playerData.assists++;
				}
			}
			else //owngoal
			{
				print("HI");
				puck.GetComponent<Puck>().lastCarryer.GetComponent<BallData>().playerData.selfGoals++;
			}
		}
		
		
		
		// In SCORE mode every team is checked, so with a target of 5, a score rising from 4 to 5
		// sets wonMatch and matchOver.
		if(GameModeManager.gameMode == GameModeManager.GameMode.SCORE)
		{
			for(int t = 0; t < teams.Count; t++)
			{
				if(teams[t].score >= NumGoalsToWinManager.numGoalsToWin)
				{
					soundManager.CreateSound( soundManager.buzzerSound, 2f, 0.5f, 0.75f, true);
					teams[t].wonMatch = true;
					matchOver = true;
				}
			}
		}
		else if(GameModeManager.gameMode == GameModeManager.GameMode.TIMED)
		{
			// In TIMED mode a goal only ends the match during sudden death, and the higher score
			// wins; equal scores leave matchOver false.
			if(suddenDeath)
			{
				soundManager.CreateSound( soundManager.buzzerSound, 2f, 0.5f, 0.75f, true);
				
				if(teams[0].score > teams[1].score)
				{
					teams[0].wonMatch = true;
					matchOver = true;
				}
				else if(teams[0].score < teams[1].score)
				{
					teams[1].wonMatch = true;
					matchOver = true;
				}
			}
		}
		
		// In a challenge match only goals credited to teams[1] raise the challenge score.
		if(ChallengeMatch_Manager.challengeMatch)
		{
			if(otherTeam == teams[1])
			{
				ChallengeManager.challengeScore++;
			}
		}
		
		// Capture keeps running for 0.75 s after the goal so the replay includes the moments just
		// after it.
		Invoke("StopCapturingReplay", 0.75f);
		
		GameObject slideMessage = null;
		
		// Once the match is over the match-over message replaces the goal-type message; ONETWO
		// goals reuse the normal goal message.
		if(matchOver)
		{
			slideMessage = Instantiate(Globals.gameManager.slideInMessageManager.matchOverMessage) as GameObject;
		}
		else
		{
		
			if(goalType == Goal.GoalType.NORMAL)
			{
				slideMessage = Instantiate(Globals.gameManager.slideInMessageManager.goalMessage) as GameObject;
			}
			else if(goalType == Goal.GoalType.OOPSIE)
			{
				slideMessage = Instantiate(Globals.gameManager.slideInMessageManager.oopsieMessage) as GameObject;
			}
			else if(goalType == Goal.GoalType.SLAMDUNK)
			{
				slideMessage = Instantiate(Globals.gameManager.slideInMessageManager.slamDunkMessage) as GameObject;
			}
			else if(goalType == Goal.GoalType.ONETWO)
			{
				slideMessage = Instantiate(Globals.gameManager.slideInMessageManager.goalMessage) as GameObject;
			}
			
		}
		
		// The message stripe takes the scoring team's color.
		slideMessage.GetComponent<SlideInMessage>().stripeColor = ColorManager.GetColor(otherTeam.teamColor);
		slideMessage.GetComponent<SlideInMessage>().Align();
		
		
		
		// Fireworks appear at the winner's own goal node, since goal node indices match team
		// indices; the longer 5 s delay before EndRound, against 3.5 s otherwise, leaves time for
		// them.
		if(matchOver)
		{
			if(teams[0].wonMatch)
			{
				fireworksInstance = Instantiate(particleManager.fireworksParticlesPrefabs[(int)teams[0].teamColor], currentArena.goalNodes[0].transform.position, Quaternion.Euler(0, 0, 0) ) as GameObject;
			}
			else if(Globals.gameManager.teams[1].wonMatch)
			{
				fireworksInstance = Instantiate(particleManager.fireworksParticlesPrefabs[(int)teams[1].teamColor], currentArena.goalNodes[1].transform.position, Quaternion.Euler(0, 0, 0) ) as GameObject;
			}
			
			Invoke("EndRound", 5f);
		}
		else
		{
			Invoke("EndRound", 3.5f);
		}
	}
	
	/// <summary>
	/// Scheduled by ScoreGoal; removes any fireworks and then starts the replay.
	/// </summary>
	public void EndRound ()
	{
		if(fireworksInstance != null)
		{
			Destroy( fireworksInstance );
		}

		replayManager.StartReplay();
	}
	
	/// <summary>
	/// Does nothing unless ScoreGoal has set matchOver.
	/// </summary>
	public void EndMatch()
	{
		if(matchOver)
		{
			if(ChallengeMatch_Manager.challengeMatch)
			{
				challengeOverInfo.ShowChallengeInfoOverlay();
			}
			else
			{
				medalManager.AssignMedals();
				
				for(int t = 0; t < teams.Count; t++)
				{
					for(int p = 0; p < teams[t].members.Count; p++)
					{
						if(teams[t].wonMatch)
						{
							teams[t].members[p].playerData.wins++;
							teams[t].members[p].playerData.winner = true;
						}
						else
						{
							teams[t].members[p].playerData.losses++;
							teams[t].members[p].playerData.winner = false;
						}
						
						// Accounts are matched by name, so every account whose name matches
						// receives this player's stats.
						for(int a = 0; a < AccountManager.accounts.Count; a++)
						{
							if(AccountManager.accounts[a].name == teams[t].members[p].playerData.account.name)
							{
								AccountManager.accounts[a].ApplyStatsToAccount( teams[t].members[p].playerData );
							}
						}
					}
				}
				
				// Saved once, after every player's stats have been applied.
				AccountManager.SaveAccounts();
				
				GoToMatchOverScreen();
			}
		}
	}
	
	public void GoToMatchOverScreen()
	{
		Application.LoadLevel("MatchOver");
	}
	
	public void StopCapturingReplay()
	{
		replayManager.capturing = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// startCountdown counts down in seconds; the integer cast truncates, so from 3.0 the value
		// 2.99 gives 2 and shows "three", below 2 shows "two", below 1 shows "one", after which
		// the message counter no longer matches.
		if(startCountdown > 0)
		{
			if((int)startCountdown == currentCountdownMessage - 1)
			{
				if(currentCountdownMessage == 3)
				{
					Instantiate(Globals.gameManager.slideInMessageManager.threeMessage);
				}
				else if(currentCountdownMessage == 2)
				{
					Instantiate(Globals.gameManager.slideInMessageManager.twoMessage);
				}
				else if(currentCountdownMessage == 1)
				{
					Instantiate(Globals.gameManager.slideInMessageManager.oneMessage);
				}
					
				currentCountdownMessage--;
			}		
					
					
			// The freeze is repeated every frame while the countdown runs, so balls stay still
			// until StartGame.
			foreach(TeamData t in teams)
			{
				foreach(BallData b in t.members)
				{
					b.canMove = false;
					b.canShove = false;
				}
			}
			startCountdown-=Time.deltaTime;
			
			// Clamping to 0 ends the countdown block for later frames, so the start message and
			// StartGame happen only once per countdown.
			if(startCountdown <= 0)
			{
				startCountdown = 0;
				
				Instantiate(Globals.gameManager.slideInMessageManager.startMessage);
				
				StartGame();
			}
		}
	}
}
