/*
 * Loads LoadMainMenu when any of eight controllers presses A or Start, or when Space, Return or
 * Escape is pressed. Awake first clears the arena-creator start flag.
 */
using UnityEngine;

public class PHL_Skip : MonoBehaviour {
    void Awake(){
	    ArenaCreatorManager.startedFromArenaCreatorScene = false;
    }
    
    void Skip(){
        Application.LoadLevel("LoadMainMenu");
    }
    
    void Update(){
        for(int i=1; i<=8; i++){
		    if(InputSurrogate.Instance.GetButtonDown(i-1,ControlButtons.A) || InputSurrogate.Instance.GetButtonDown(i-1,ControlButtons.Start)){
			    Skip();
		    }
	    }
	    
	    if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape)){
		    Skip();
	    }
    }
}
