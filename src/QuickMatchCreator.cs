/*
 * Applies a JSON match description to the shared menu state (arena, mode with its goal target or
 * length, and AI counts), then confirms the players through the menu manager.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class QuickMatchCreator : MonoBehaviour {
	public static QuickMatchCreator instance;

	public void CreateMatch(JToken data) {
		// selectedLevel indexes arenaNames directly, so it must fall within that array.
		ArenaManager.arenaName = ArenaManager.instance.arenaNames[(int)data["selectedLevel"]];
		// matchType 0 selects score mode, where matchValue is the goal target; any other value
		// selects timed mode, where matchValue becomes the length in seconds.
		if ((int)data["matchType"] == 0) {
			GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
			NumGoalsToWinManager.numGoalsToWin = (int)data["matchValue"];
		} else {
			GameModeManager.gameMode = GameModeManager.GameMode.TIMED;
			GameTimerManager.gameLength = (int)data["matchValue"];
		}

		int team0AIDifficulty = (int)data["teamOneAIDifficulty"];
		int team1AIDifficulty = (int)data["teamTwoAIDifficulty"];

		// If either team's AI difficulty is -1, both AI counters keep their current values.
		if (team0AIDifficulty == -1 || team1AIDifficulty == -1) {
		} else {
			MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam0AIScroller.currentValue = (int)data["teamOneAICount"];
			MenuGlobals.menuManager.playerSelectionOptions_Manager.numTeam1AIScroller.currentValue = (int)data["teamTwoAICount"];
		}

		MenuGlobals.menuManager.playerSelectionOptions_Manager.ConfirmPlayers();
	}
}
