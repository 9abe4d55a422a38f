/*
 * Keeps this trigger on its parent puck's position and, while the puck is loose and no replay is
 * playing, pushes the puck away from any spikes inside the trigger.
 */
using UnityEngine;

public class PuckSpikeAvoider : MonoBehaviour {
    void Update(){
        if(Globals.gameManager.replayManager.replaying){
            return;
        }
        
	    transform.position = transform.parent.position;
    }
    
    void OnTriggerStay2D(Collider2D collider2D){
        if(Globals.gameManager.replayManager.replaying){
            return;
        }
        
        if(transform.parent.gameObject.GetComponent<Puck>().carryer == null){
            if(collider2D.GetComponent<Spikes>()){
                // The force is 20 times the frame time, directed away from the spikes' centre.
                transform.parent.gameObject.GetComponent<Rigidbody2D>().AddForce((transform.position - collider2D.transform.position).normalized * Time.deltaTime * 20);
            }
        }
    }
}
