using UnityEngine;

public class ArenaCreatorQuitYes : MonoBehaviour
{
    public GameObject sceneLoader;
    public void SelectElement()
    {
        // Resetting these flags stops the arena creator from being treated as the return point for
        // the next scene.
        ArenaCreatorManager.comingFromArenaCreator = false;
        Globals.inArenaCreator = false;
        UserProfileDisplay.comingBackFromOtherScene = true;
        //Activating the scene loader object leaves this scene
        sceneLoader.SetActive(true);
    }
}
