/*
 * Runs the sign-in step of player selection: each frame it finds the first empty player box, lets
 * a new input source claim it, and sets the other boxes to a prompt or blank state. The static
 * players list outlives the scene, so Start uses it to put earlier players back in their boxes and
 * to restore the AI count and difficulty scrollers on the options manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSelectionManager_V2 : MonoBehaviour {
	public PlayerBox_V2[] playerBoxes;
	public int currentPlayerBox = 0;

	public GameObject playerBoxMover;

	/// <summary>
	/// Filled by the options manager's ConfirmPlayers with humans first and AIs after them;
	/// ReSignInPlayers reads it back on the next visit.
	/// </summary>
	public static List<PlayerData> players;

	// Use this for initialization
	void Start () {
		ProfileManager.Instance.loadingFader.FadeOut();

		ChallengeManager.isInChallenge = false;
		// Clears the challenge flag and replaces the current challenge with a fresh SPARKLETEAM
		// one with zero scores.
		ChallengeManager.currentChallenge = new Challenge(Challenge.ChallengeType.SPARKLETEAM, "", "", "", "", "", Challenge.ScoreType.HIGHSCORE, new int[]{0, 0, 0}, Challenge.ChallengeType.SPARKLETEAM);

		AccountManager.LoadAccounts();
		AccountManager.AlphabetizeAccounts();

		ReSignInPlayers();
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed first so the sign-in checks below target the current first empty box.
		SetCurrentPlayerBox();

		// 8 is the value SetCurrentPlayerBox uses when no box is empty, so no sign-ins are taken
		// then.
		if(currentPlayerBox < 8){
			for(int i = 1; i <= 8; i++){
				// Pads 1 to 8 map to InputSurrogate indices 0 to 7; a pad that already owns an
				// active box is ignored, so pressing A again does not take a second box.
				if(InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.A)){
					bool newSignIn = true;

					for(int j = 0; j < playerBoxes.Length; j++){
						if(playerBoxes[j].boxActive && playerBoxes[j].controllerNumber == i){
							newSignIn = false;
						}
					}

					if(newSignIn){
						ACDebug.instance.AddText("New Sign In detected ", true);

						if(!MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened){
							SignInPlayer(i);
						}
					}
				}
			}

			// The keyboard signs in as controller number 0.
			if(Input.GetKeyDown(KeyCode.Space)){
				bool newSignIn = true;
				
				for(int j = 0; j < playerBoxes.Length; j++){
					if(playerBoxes[j].boxActive && playerBoxes[j].controllerNumber == 0){
						newSignIn = false;
					}
				}
				
				if(newSignIn && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened){
					SignInPlayer(0);
				}
			}

			// Smartphones (controller 9) sign in by their id when they press A.
			if(SmartphoneManager.connectedSmartphones != null){
				foreach(SmartphoneController phone in SmartphoneManager.connectedSmartphones){
					// A phone signs in only if no active box has controller number 9 with the same
					// id, so several phones can join, each once.
					if(phone.buttonA && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened && System.Array.Find(playerBoxes, box => box.boxActive && box.controllerNumber == 9 && box.controllerId == phone.controllerId) == null){
						SignInPlayer(phone.controllerId);
					}
				}
			}
		}

		// The current empty box shows the PRESSSTART prompt; every other inactive box is set to
		// BLANK, while active boxes keep their own state.
		for(int i = 0; i < playerBoxes.Length; i++){
			if(i == currentPlayerBox){
				if(playerBoxes[i].currentState != PlayerBox_V2.PlayerBoxState.PRESSSTART){
					playerBoxes[currentPlayerBox].ChangeStateTo(PlayerBox_V2.PlayerBoxState.PRESSSTART);
				}
			}else if(!playerBoxes[i].boxActive){
				playerBoxes[i].ChangeStateTo(PlayerBox_V2.PlayerBoxState.BLANK);
			}
		}
	}

	/// <summary>
	/// Picks the lowest index whose box is inactive; with boxes 0 and 2 active, box 1 is chosen. If
	/// none is found the result is 8.
	/// </summary>
	public void SetCurrentPlayerBox(){
		bool emptyBoxFound = false;

		currentPlayerBox = 0;
		for(int i = 0; i < playerBoxes.Length; i++){
			if(!playerBoxes[i].boxActive){
				currentPlayerBox = i;
				emptyBoxFound = true;
				break;
			}
		}

		if(!emptyBoxFound){
			currentPlayerBox = 8;
		}
	}

	/// <summary>
	/// Both overloads fill the box at currentPlayerBox and then move currentPlayerBox on to the
	/// next empty box.
	/// </summary>
	public void SignInPlayer(int controllerNumber){
		playerBoxes[currentPlayerBox].SignIn(controllerNumber);
		SetCurrentPlayerBox();
	}

	public void SignInPlayer(string controllerId){
		playerBoxes[currentPlayerBox].SignIn(controllerId);
		SetCurrentPlayerBox();
	}

	public void ReSignInPlayers(){
		if(players != null){
			for(int i = 0; i < players.Count; i++){
				// Humans go back into the box with the same index as their list position and are
				// restored as SIGNEDIN with their account and team; smartphone entries (joystick
				// 9) also get their id back.
				if(!players[i].AI){
					playerBoxes[i].SignIn(players[i].joystickNum);
					if(players[i].joystickNum == 9){
						playerBoxes[i].controllerId = players[i].joystickId;
					}
					
					playerBoxes[i].playerAccount = players[i].account;
					playerBoxes[i].ChangeStateTo(PlayerBox_V2.PlayerBoxState.SIGNEDIN);
					playerBoxes[i].ChangeTeamsTo(players[i].team);
					SetCurrentPlayerBox();
				}else{
					// Each AI entry raises its team's AI count scroller by one; team values other
					// than 0 count toward team 1.
					if(players[i].team == 0){
						MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.Scroll(1);
					}else{
						MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.Scroll(1);
					}
				}
			}
		}

		if(AIDifficultyManager.skill_shooting != null){
			// Scroll adds the stored skill values to the scrollers' current values and clamps them
			// to each scroller's range.
			MenuGlobals.menuManager.playerSelectionOptions_Manager.team0AIDifficultyScroller.Scroll(AIDifficultyManager.skill_shooting[0]);
			MenuGlobals.menuManager.playerSelectionOptions_Manager.team1AIDifficultyScroller.Scroll(AIDifficultyManager.skill_shooting[1]);
		}
	}
}
