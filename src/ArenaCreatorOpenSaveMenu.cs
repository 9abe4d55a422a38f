using UnityEngine;

public class ArenaCreatorOpenSaveMenu : MonoBehaviour
{
    public ArenaCreatorArenaName arenaNameScript;
    public ArenaCreatorArenaTagline arenaTaglineScript;
    public ArenaCreatorArenaDifficulty arenaDifficultyScript;
    public ArenaCreatorArenaNumPlayers numPlayersScript;
    public ArenaCreatorArenaPublishToggle publishScript;

    //NOTE: If any other arena properties are added, we will want to call their Initialize function as well
    public void SelectElement()
    {
        arenaNameScript.Initialize();
        arenaTaglineScript.Initialize();
        arenaDifficultyScript.Initialize();
        numPlayersScript.Initialize();
        publishScript.Initialize();

        ArenaCreatorGlobal.arenaCreatorManager.menuManager.OpenMenu(ArenaCreatorGlobal.arenaCreatorManager.menuManager.saveMenu);
    }
}
