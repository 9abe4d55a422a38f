/*
 * Runs the team-select step of an AirConsole match. Start switches input to d-pad, clears the
 * static matchCreated flag, listens for controller messages and broadcasts "team" when arriving
 * from MainMenu. The first message carrying "selectedLevel" goes to CreateMatch, which needs every
 * player ready. It copies arena, match type, AI difficulty and AI counts into
 * InputSurrogate.matchSettings and the static game-mode managers, and recounts humans through
 * UpdateTeamNumbers so automatic AI counts can balance the teams. It then mirrors the result on
 * the menu scrollers, confirms players and loads Arena3D. Pressing End runs a fixed three-goal
 * debug match instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using NDream.AirConsole;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class ACGameSelectManager : MonoBehaviour
{
    /// <summary>
    /// Static, so its value survives scene loads; Start clears it on every visit so each visit can
    /// create one match.
    /// </summary>
    public static bool matchCreated = false;


    private void Start()
    {
       
            InputSurrogate.Instance.currentControlMode = ControlMode.Dpad;

            matchCreated = false;
        ACDebug.instance.AddText("Match created bool: " +matchCreated.ToString(), true);


        // Subscribed here and removed in OnDestroy, so each visit to this scene holds one handler.
        AirConsole.instance.onMessage += OnMessage;

        // Controllers are told to show the team screen only when the previous scene was MainMenu,
        // but currentScreen is set to "team" in every case.
        if (ProfileManager.Instance.lastScene == "MainMenu")
        {
            ACDebug.instance.AddText("Broadcast team", true);
            AirConsole.instance.Broadcast("team");
        }
        InputSurrogate.Instance.currentScreen = "team";
    }

	private void OnDestroy()
	{
		AirConsole.instance.onMessage -= OnMessage;
	}

	void OnMessage(int device_id, JToken data)
	{
		// Messages without "selectedLevel" are ignored; once a match exists, later selections are
		// dropped until this scene starts again.
		if (data["selectedLevel"] != null)
        {
            if(matchCreated)
            {
                ACDebug.instance.AddText("Match created already", true);
                return;
            }
            ACDebug.instance.AddText("Create match", true);
            CreateMatch(data);
        }
        

	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.End))
		{
			CreateMatchDebug();
		}
	}

	void CreateMatch(JToken data)
	{
        // Returning before matchCreated is set lets a later selection message retry once everyone
        // is ready.
        if (!MenuGlobals.menuManager.playerSelectionOptions_Manager.allPlayersReady)
        {
            ACDebug.instance.AddText("Not all players ready", true);
            return;
        }
        matchCreated = true;
        ACDebug.instance.AddText("Match created bool: " + matchCreated.ToString(), true);
        // A level of -1 picks a random arena; the int overload of Random.Range excludes its
        // maximum, so 0 to 9, which later indexes arenaNames.
        if ((int)data["selectedLevel"] == -1)
        {
            InputSurrogate.Instance.matchSettings.chosenArena = UnityEngine.Random.Range(0, 10);
        }
        else
        {
            InputSurrogate.Instance.matchSettings.chosenArena = (int)data["selectedLevel"];
        }

        InputSurrogate.Instance.matchSettings.matchType = (int)data["matchType"];
        InputSurrogate.Instance.matchSettings.matchValue = (int)data["matchValue"];

        // Type 0 is a score match where matchValue is the goal count; any other type is timed,
        // with matchValue in minutes, so 5 becomes 300 seconds.
        if ((int)data["matchType"] == 0)
        {
            GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
            NumGoalsToWinManager.numGoalsToWin = (int)data["matchValue"];
        }
        else
        {
            GameModeManager.gameMode = GameModeManager.GameMode.TIMED;
            GameTimerManager.gameLength = (int)data["matchValue"]*60;
        }

        InputSurrogate.Instance.matchSettings.teamOneAIDifficulty = (int)data["teamOneAIDifficulty"];
        InputSurrogate.Instance.matchSettings.teamTwoAIDifficulty = (int)data["teamTwoAIDifficulty"];
        
        int tempTeamOneAI = (int)data["teamOneAICount"];
        int tempTeamTwoAI = (int)data["teamTwoAICount"];

		// Must run before the human counts are read below, since it writes them into
		// matchSettings.
		UpdateTeamNumbers();

        int teamOneHumans = InputSurrogate.Instance.matchSettings.teamOneHumanCount;
        int teamTwoHumans = InputSurrogate.Instance.matchSettings.teamTwoHumanCount;


        int finalTeamOneAI = 0;
        int finalTeamTwoAI = 0;
        // An AI count of -1 means automatic, which sizes that side so both teams reach equal
        // totals, capped at 0 to 4. With 1 human against 3 and both automatic, team one gets 2 AI
        // and team two 0. With team two set to 1 AI, team one gets 3+... i.e. 3+1-1 = 3, giving 4
        // against 4.
        if (tempTeamOneAI == -1 || tempTeamTwoAI == -1)
        {
	        if (tempTeamOneAI == -1 && tempTeamTwoAI == -1)
	        {
	            finalTeamOneAI = Mathf.Clamp((teamTwoHumans - teamOneHumans), 0, 4);
	            finalTeamTwoAI = Mathf.Clamp((teamOneHumans - teamTwoHumans), 0, 4);
	        }
	        else if (tempTeamOneAI == -1)
	        {
	            finalTeamTwoAI = tempTeamTwoAI;
	            finalTeamOneAI = Mathf.Clamp((teamTwoHumans + finalTeamTwoAI - teamOneHumans), 0,4);
	        }
	        else
	        {
	            finalTeamOneAI = tempTeamOneAI;
	            finalTeamTwoAI = Mathf.Clamp((teamOneHumans + finalTeamOneAI - teamTwoHumans), 0,4);
	        }
	    }
	    else
	    {
	    	// Explicit counts are used as sent, without clamping.
	    	finalTeamOneAI = tempTeamOneAI;
	    	finalTeamTwoAI = tempTeamTwoAI;
	    }

        // The raw settings, which may be -1, are stored apart from the resolved counts.
        InputSurrogate.Instance.matchSettings.teamOneAISetting = tempTeamOneAI;
        InputSurrogate.Instance.matchSettings.teamTwoAISetting = tempTeamTwoAI;

        InputSurrogate.Instance.matchSettings.teamOneAICount = finalTeamOneAI;
        InputSurrogate.Instance.matchSettings.teamTwoAICount = finalTeamTwoAI;

        // The menu scrollers are set to the resolved values so the menu shows what the match will
        // use.
        MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue = finalTeamOneAI;
        MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue = finalTeamTwoAI;
        MenuGlobals.menuManager.playerSelectionOptions_Manager.team0AIDifficultyScroller.currentValue = InputSurrogate.Instance.matchSettings.teamOneAIDifficulty;
        MenuGlobals.menuManager.playerSelectionOptions_Manager.team1AIDifficultyScroller.currentValue = InputSurrogate.Instance.matchSettings.teamTwoAIDifficulty;

        ArenaManager.arenaName = InputSurrogate.Instance.arenaNames[InputSurrogate.Instance.matchSettings.chosenArena];

        MenuGlobals.menuManager.playerSelectionOptions_Manager.ConfirmPlayers();

        ACDebug.instance.AddText("About to start a coroutine...", true);

        // The fader covers the screen before the blocking LoadScene call.
        ProfileManager.Instance.loadingFader.ImmediateIn();
        SceneManager.LoadScene("Arena3D");

    }

    /// <summary>
    /// Skips the ready check and matchCreated, forces zero AI on both scrollers and loads the arena
    /// asynchronously.
    /// </summary>
    void CreateMatchDebug()
	{
        GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
        NumGoalsToWinManager.numGoalsToWin = 3;
        MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue = 0;
        MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue = 0;

        InputSurrogate.Instance.matchSettings.chosenArena = Random.Range(0, 10);
        ArenaManager.arenaName = InputSurrogate.Instance.arenaNames[InputSurrogate.Instance.matchSettings.chosenArena];

        MenuGlobals.menuManager.playerSelectionOptions_Manager.ConfirmPlayers();

        StartCoroutine(LoadSceneAsync("Arena3D"));
    }


    /// <summary>
    /// Counts only boxes in the SIGNEDIN state; team 0 counts toward team one and any other team
    /// value toward team two.
    /// </summary>
    public void UpdateTeamNumbers()
    {
        int teamOneHumans = 0;
        int teamTwoHumans = 0;

        for (int i = 0; i < MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes.Length; i++)
        {
            PlayerBox_V2 tempPB = MenuGlobals.menuManager.playerSelectionManager_V2.playerBoxes[i];

            if (tempPB.currentState == PlayerBox_V2.PlayerBoxState.SIGNEDIN)
            {
                if (tempPB.currentTeam == 0)
                {
                    teamOneHumans++;
                }
                else
                {
                    teamTwoHumans++;
                }
            }

        }
        ACDebug.instance.AddText("Update Humans | Team 1: " + teamOneHumans.ToString(), true);
        ACDebug.instance.AddText("Update Humans | Team 2: " + teamTwoHumans.ToString(), true);

        InputSurrogate.Instance.matchSettings.teamOneHumanCount = teamOneHumans;
        InputSurrogate.Instance.matchSettings.teamTwoHumanCount = teamTwoHumans;

    }

    /// <summary>
    /// Only waits for the load to finish; nothing runs after it.
    /// </summary>
    IEnumerator LoadSceneAsync(string sceneName)
    {
        ACDebug.instance.AddText("Load Scene", true);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            yield return null;
        }
    }
}
