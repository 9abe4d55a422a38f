/*
 * Moves to the player's position each frame without copying its rotation.
 */
using UnityEngine;

public class ThrustParticles : MonoBehaviour {
    public GameObject player;
    
    void Update(){
	    transform.position = player.transform.position;
    }
}
