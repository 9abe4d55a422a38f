/*
 * Runs the options stage of player selection once players have signed in. Each frame it merges
 * input from eight pads and the keyboard, decides whether every active box is signed in with a
 * team, slides the start button and options background in or out, and while options are open moves
 * between scrollers and changes them. A second Start press after the background has fully opened
 * builds PlayerSelectionManager_V2.players from signed-in boxes plus named AIs and loads the game
 * selection scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSelectionOptions_Manager : MonoBehaviour {
	public int team0AI = 0;
	public int team1AI = 0;
	public int team0AIDifficulty;
	public int team1AIDifficulty;
	public bool obstaclesOn = false;

	public bool allPlayersReady = false;

	/// <summary>
	/// Read by PlayerSelectionManager_V2 to stop new sign-ins while the options are shown.
	/// </summary>
	public bool optionsOpened = false;
	public GameObject backgroundObject;
	/// <summary>
	/// Animation timers run from 0 (closed) to 1 (open) and go through their curves to lerp between
	/// the closed and open positions set in Start.
	/// </summary>
	private float backgroundAnimationTimer = 0;
	private float backgroundTargetAnimationTime = 0;
	public AnimationCurve backgroundAnimationCurve;
	private Vector3 backgroundOpenPosition;
	private Vector3 backgroundClosedPosition;

	public GameObject controlLabelsObject;

	public GameObject startButtonObject;
	public GameObject[] startButtonArrows;
	private float startButtonAnimationTimer = 0;
	private float startButtonTargetAnimationTime = 0;
	public AnimationCurve startButtonAnimationCurve;
	private Vector3 startButtonOpenPosition;
	private Vector3 startButtonClosedPosition;

	public PlayerSelectionOptions_Scroller initialScroller;
	public PlayerSelectionOptions_Scroller currentlySelectedScroller;

	public Account[] team0Accounts;
	public Account[] team1Accounts;
	public PlayerSelectionOptions_Scroller numTeam0AIScroller;
	public PlayerSelectionOptions_Scroller numTeam1AIScroller;
	public PlayerSelectionOptions_Scroller team0AIDifficultyScroller;
	public PlayerSelectionOptions_Scroller team1AIDifficultyScroller;

	public GameObject fader;
	public GameObject fader2;
	private float backgroundAnimationSpeed = 2;
	private float startButtonAnimationSpeed = 3;
	private float currentOpacity = 0;
	/// <summary>
	/// Set false after one scroll step and back to true only once the summed axis drops below 0.5,
	/// so a held stick makes one step.
	/// </summary>
	private bool canScrollHorizontal;
	private bool canScrollVertical;
	private float fadedOpacity = 0.25f;
	
	// Use this for initialization
	void Start () {
		// Open positions are the local origin; the closed positions are offsets the objects slide
		// in from.
		backgroundOpenPosition = Vector3.zero;
		backgroundClosedPosition = new Vector3(2.75f, 12, 0);

		startButtonOpenPosition = Vector3.zero;
		startButtonClosedPosition = new Vector3(4.5f, 0, 0);

		currentlySelectedScroller = initialScroller;

		ChallengeMatch_Manager.challengeMatch = false;
	}
	
	// Update is called once per frame
	void Update () {
		bool startPressed			= false;
		bool cancelPressed			= false;
		float heightValue			= 0;
		float widthValue			= 0;
		// Buttons from pads 1 to 8 (indices 0 to 7) are combined and their axes summed, so any pad
		// can drive the menu and opposite pushes from two pads can cancel out.
		for(int i = 1; i <= 8; i++){
			if(InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.Start)){
				startPressed		= true;
			}

			if(InputSurrogate.Instance.GetButtonDown(i-1, ControlButtons.B)){
				cancelPressed		= true;
			}

			widthValue				+= InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal);
			heightValue				+= InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftVertical);
		}

		if(Input.GetKeyDown(KeyCode.Return)){
			startPressed			= true;
		}

		// Cancel keys fire on release, while Return fires on press.
		if(Input.GetKeyUp(KeyCode.Backspace)){
			cancelPressed			= true;
		}

		if(Input.GetKeyUp(KeyCode.Escape)){
			cancelPressed			= true;
		}

		// A key adds a full step of 1 on the frame it goes down, which passes the 0.666 threshold
		// below.
		if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)){
			widthValue++;
		}else if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)){
			widthValue--;
		}
		
		if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)){
			heightValue++;
		}else if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)){
			heightValue--;
		}

		// Ready needs at least one active box, and every active box must be SIGNEDIN with a team
		// other than -1; two active boxes with one still on team -1 leave it false.
		allPlayersReady				= false;
		for(int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++){
			if(MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].boxActive){
				allPlayersReady		= true;
			}
		}

		for(int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++){
			if(MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].boxActive){
				if(MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentState != PlayerBox_V2.PlayerBoxState.SIGNEDIN || MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i].currentTeam == -1){
					allPlayersReady  = false;
				}
			}
		}

		// Holding Z forces the ready state whatever the boxes show.
		if(Input.GetKey(KeyCode.Z)){
			allPlayersReady			= true;
		}

		for(int j = 0; j < startButtonArrows.Length; j++){
			startButtonArrows[j].gameObject.SetActive(optionsOpened);
		}

		controlLabelsObject.SetActive(!optionsOpened);

		// Losing readiness also closes the options and hides the background.
		if(allPlayersReady){
			backgroundObject.SetActive(true);
			startButtonTargetAnimationTime		= 1;
			if(startPressed){
				optionsOpened					= true;
			}
		}else{
			backgroundObject.SetActive(false);
			startButtonTargetAnimationTime		= 0f;
			optionsOpened						= false;
		}

		// At speed 3 the start button takes a third of a second to slide fully in or out.
		startButtonAnimationTimer				= Mathf.MoveTowards(startButtonAnimationTimer, startButtonTargetAnimationTime, Time.deltaTime*startButtonAnimationSpeed);
		startButtonObject.transform.localPosition				= Vector3.Lerp(startButtonClosedPosition, startButtonOpenPosition, startButtonAnimationCurve.Evaluate(startButtonAnimationTimer));

		if(optionsOpened){
			backgroundTargetAnimationTime		= 1;
			// The Start press that opens the options cannot also confirm, because the background
			// timer must reach 1 first, which at speed 2 takes half a second.
			if(backgroundAnimationTimer >= backgroundTargetAnimationTime && startPressed){
				ConfirmPlayers();
				GoToLevelSelection();
			}
		}else{
			backgroundTargetAnimationTime		= 0f;
		}

		backgroundAnimationTimer				= Mathf.MoveTowards(backgroundAnimationTimer, backgroundTargetAnimationTime, Time.deltaTime*backgroundAnimationSpeed);
		backgroundObject.transform.localPosition				= Vector3.Lerp(backgroundClosedPosition, backgroundOpenPosition, backgroundAnimationCurve.Evaluate(backgroundAnimationTimer));

		// Checked after the confirm step, so a frame with both Start and cancel confirms first
		// when the background is fully open.
		if(cancelPressed && optionsOpened){
			optionsOpened								= false;
		}

		if(optionsOpened){
			// Raising an AI count is refused once MaxPlayersReached reports ten; lowering, and the
			// other scrollers, are not limited here.
			if(widthValue > 0.666f && canScrollHorizontal){
				if(currentlySelectedScroller == numTeam0AIScroller || currentlySelectedScroller == numTeam1AIScroller){
					if(MaxPlayersReached()){
						print("MAX PLAYERS!");
					}else{
						currentlySelectedScroller.Scroll(1);
					}
				}else{
					currentlySelectedScroller.Scroll(1);
				}
				canScrollHorizontal			= false;
			}else if(widthValue < -0.666f && canScrollHorizontal){
				currentlySelectedScroller.Scroll(-1);
				canScrollHorizontal			= false;
			}else if(Mathf.Abs(widthValue) < 0.5f){
				canScrollHorizontal			= true;
			}

			// Neighbours come from each scroller's scrollerAbove and scrollerBelow, which must be
			// set, since the selection is used without a null check on later frames.
			if(heightValue < -0.666f && canScrollVertical){
				currentlySelectedScroller	= currentlySelectedScroller.scrollerAbove;
				canScrollVertical			= false;
			}else if(heightValue > 0.666f && canScrollVertical){
				currentlySelectedScroller	= currentlySelectedScroller.scrollerBelow;
				canScrollVertical			= false;
			}else if(Mathf.Abs(heightValue) < 0.5f){
				canScrollVertical			= true;
			}

			// The screen fader eases to 0.25 opacity in 0.1 s at 2.5 per second while options are
			// open, and back to clear otherwise.
			currentOpacity					= Mathf.MoveTowards(currentOpacity, fadedOpacity, Time.deltaTime*2.5f);
		}else{
			currentOpacity					= Mathf.MoveTowards(currentOpacity, 0, Time.deltaTime*2.5f);
		}
		fader.GetComponent<Renderer>().material.color	= new Color(0, 0, 0, currentOpacity);
	}

	/// <summary>
	/// Rebuilds the static players list from scratch: every SIGNEDIN box becomes a human PlayerData
	/// carrying its controller, team, team color, account and, for controller 9, its phone id.
	/// </summary>
	public void ConfirmPlayers(){
		PlayerSelectionManager_V2.players				= new List<PlayerData>();
		foreach(PlayerBox_V2 playerBox in MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes){
			if(playerBox.currentState == PlayerBox_V2.PlayerBoxState.SIGNEDIN){
				PlayerData nextPlayer = new PlayerData(false, 0, playerBox.controllerNumber, playerBox.currentTeam);

				// Team 0 gets ColorManager.team1Color and team 1 team2Color; other team values
				// leave teamColor unset here.
				if(playerBox.currentTeam == 0){
					nextPlayer.teamColor	= ColorManager.team1Color;
				}else if(playerBox.currentTeam == 1){
					nextPlayer.teamColor	= ColorManager.team2Color;
				}

				if(playerBox.controllerNumber == 9){
					nextPlayer.joystickId	= playerBox.controllerId;
				}

				nextPlayer.account			= playerBox.playerAccount;

				PlayerSelectionManager_V2.players.Add(nextPlayer);
			}
		}

		// Twenty AI names; with a 2 percent chance the first is replaced before shuffling.
		string[] allNames					= new string[20]{ "Franklin", "Broad", "Market", "Erie", "Montgomery", "Allegheny", "Lackawanna", "Lancaster", "Wayne", "Columbus", "Sansom", "Billy Penn", "Schuylkill", "Delaware", "Pretzel", "Walnut", "Manayunk", "Roxborough", "Chester", "Lehigh"};

		if(Random.value < 0.02f){
			allNames[0]						= "49th Street";
		}

		// 100 random pair swaps mix the names; a swap may pick the same index twice.
		for(int i = 0; i < 100; i++){
			int randOne						= Random.Range(0, allNames.Length);
			int randTwo						= Random.Range(0, allNames.Length);
			string storedValue				= allNames[randOne];
			allNames[randOne]				= allNames[randTwo];
			allNames[randTwo]				= storedValue;
		}

		// Team 0 AIs take names from index 0 up and team 1 AIs continue after them, so no name
		// repeats within one confirm; 3 and 2 AIs use indices 0 to 2 and 3 to 4.
		for(int i = 0; i < numTeam0AIScroller.currentValue; i++){
			AddAI(0, i, allNames[i].ToUpper());
		}

		for(int i = 0; i < numTeam1AIScroller.currentValue; i++){
			AddAI(1, i, allNames[numTeam0AIScroller.currentValue + i].ToUpper());
		}
	}

	public void AddAI(int team, int playerNum, string name){
		// AIs get controller -1 and a new AI account under the given name with all its numbers
		// zero.
		PlayerData nextPlayer = new PlayerData(true, 0, -1, team);
		nextPlayer.account			= new Account(name, true, 0, 0, 0, 0, 0, 0, 0, 0);

		if(team == 0){
			nextPlayer.teamColor	= ColorManager.team1Color;
		}else if(team == 1){
			nextPlayer.teamColor	= ColorManager.team2Color;
		}

		PlayerSelectionManager_V2.players.Add(nextPlayer);
	}

	/// <summary>
	/// Counts SIGNEDIN boxes per team, with any team other than 0 counted as team 1, adds each
	/// team's AI scroller value, and returns true at a total of 10 or more; 4 humans plus 3 and 3
	/// AIs gives 10.
	/// </summary>
	public bool MaxPlayersReached(){
		int numTeam0Players		= 0;
		int numTeam1Players		= 0;

		for(int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++){
			PlayerBox_V2 nextPlayer = MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i];
			if(nextPlayer.currentState == PlayerBox_V2.PlayerBoxState.SIGNEDIN){
				if(nextPlayer.currentTeam == 0){
					numTeam0Players++;
				}else{
					numTeam1Players++;
				}
			}
		}

		int numTeam0Total		= numTeam0Players + MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue;
		int numTeam1Total		= numTeam1Players + MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue;

		return (numTeam0Total + numTeam1Total >= 10);
	}

	public void GoToLevelSelection(){
		// The loading fader fades in before the asynchronous load of GameSelection starts.
		ProfileManager.Instance.loadingFader.FadeIn();
		StartCoroutine(LoadSceneAsync("GameSelection"));
	}

	IEnumerator LoadSceneAsync(string sceneName){
		AsyncOperation async		= Application.LoadLevelAsync(sceneName);

		// Yields once per frame until the load finishes, keeping the coroutine alive for the whole
		// load.
		while(!async.isDone){
			yield return null;
		}
	}
}
