/*
 * Launches a test match of the arena being edited. Start loads the accounts. SelectElement sets
 * static state on several managers: one player on team 1 with a new Account, score mode with a
 * very high goal count, and no active challenge. It then sets comingFromArenaCreator and loads the
 * Arena3D scene by name.
 */
using UnityEngine;

public class ArenaCreatorTest : MonoBehaviour
{
    public int controllerNumber;

    void Start()
    {
        AccountManager.LoadAccounts();
    }
    public void SelectElement()
    {
        ArenaManager.arenaName = "0000_Custom";
        ColorManager.team1Color = TeamColor.RED;
        ColorManager.team2Color = TeamColor.BLUE;
        int accountNumber = 0;
        int keyboardNumber = -1;
        // Keyboard index 0 is used when ArenaCreatorInputs.lastUsedKeyboard is set, otherwise -1.
        if (ArenaCreatorInputs.lastUsedKeyboard)
            keyboardNumber = 0;
        PlayerSelectionManager_V2.players = new System.Collections.Generic.List<PlayerData>();
        PlayerData testingPlayerData = new PlayerData(false, 0, keyboardNumber, 0);
        testingPlayerData.teamColor = ColorManager.team1Color;
        testingPlayerData.account = new Account("Player", false, 0, 0, 0, 0, 0, 0, 0, 0.0f);
        PlayerSelectionManager_V2.players.Add(testingPlayerData);

        //Test Match
        GameModeManager.gameMode = GameModeManager.GameMode.SCORE;
        NumGoalsToWinManager.numGoalsToWin = 99999999;

        //Test Challenge
        ChallengeManager.challengeScore = 0;
        ChallengeMatch_Manager.challengeMatch = false;
        ChallengeManager.accountNumber = accountNumber;
        ChallengeManager.isInChallenge = false;
        ChallengeManager.currentChallenge = new Challenge(Challenge.ChallengeType.SPARKLETEAM, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Challenge.ScoreType.HIGHSCORE, new int[0], Challenge.ChallengeType.SPARKLETEAM);


        ArenaCreatorManager.comingFromArenaCreator = true;
        Application.LoadLevel("Arena3D");
    }
}
