/*
 * Follows the game manager's puck position each frame, once a game manager exists.
 */
using UnityEngine;

public class PuckLight : MonoBehaviour {
    void Update(){
	    if(Globals.gameManager){
	        transform.position = Globals.gameManager.puck.transform.position;
	    }
    }
}
