[System.Serializable]
public class MatchSettings
{
    public int chosenArena;                 // The arena chosen by the player in the connect screen

    public int matchType;                   // Whether to play until a time or score limit has been reached

    public int matchValue;                  // The limit (in the specified unit) of the match

    public int teamOneAISetting;            // 0 = even teams, g = github, m = microsoft, & s = sony
    public int teamTwoAISetting;            // 0 = even teams, g = github, m = microsoft, & s = sony

    public int teamOneAIDifficulty;         // 0 = easy, 1 = medium, 2 = hard
    public int teamTwoAIDifficulty;         // 0 = easy, 1 = medium, 2 = hard

    public int teamOneHumanCount;
    public int teamTwoHumanCount;

    public int teamOneAICount;
    public int teamTwoAICount;

    /// <summary>
    /// A new instance holds the same defaults as one that has been reset.
    /// </summary>
    public MatchSettings()
    {
        Reset();
    }

    public void Reset()
    {
        // -1 means no arena has been chosen yet; the AI settings also start at -1.
        chosenArena = -1;
        matchType = 0;
        matchValue = 3;

        teamOneAISetting = -1;
        teamTwoAISetting = -1;

        teamOneAIDifficulty = 1;
        teamTwoAIDifficulty = 1;

        teamOneAICount = 0;
        teamTwoAICount = 0;

        teamOneHumanCount = 0;
        teamTwoHumanCount = 0;
    }
}
