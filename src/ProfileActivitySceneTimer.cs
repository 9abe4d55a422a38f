/*
 * After length seconds, leaves for a menu scene, clearing the selected user and marking the start
 * screen as shown for the first time.
 */
using UnityEngine;

public class ProfileActivitySceneTimer : MonoBehaviour {
    public float length = 7;
    
    void Start(){
	    Time.timeScale = 1;
	    // timeScale is reset first because Invoke's delay runs in scaled time, so at a scale of 0
	    // the call would never fire.
	    Invoke("LoadMainMenu",length);
    }
    
    void LoadMainMenu(){
	    string previousScene = ProfileManager.Instance.lastScene;
	    
	    StartScreen.firstTime = true;
	    DataManager.Instance.selectedUserID = -1;
	    
	    if(previousScene == "Arena3D" || previousScene == "ArenaCreator" || previousScene == "MatchOver"){
	        Application.LoadLevel("LoadMainMenu");
	    }else{
	        Application.LoadLevel("MainMenu");
	    }
    }
}
