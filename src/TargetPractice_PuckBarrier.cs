/*
 * A puck crossing this trigger while moving left is destroyed. Otherwise it is marked as having
 * entered the arena, and its spawner makes the next puck, one per entry.
 */
using UnityEngine;


public class TargetPractice_PuckBarrier : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D c)
    {
        TargetPractice_Puck puckComp = c.gameObject.GetComponent<TargetPractice_Puck>();
        if (puckComp) {
            if(c.GetComponent<Rigidbody2D>().velocity.x < 0) {
                //Get that horrible puck out of here!
                puckComp.DestroyPuck();
            } else {
                puckComp.enteredArena = true;
                puckComp.puckSpawner.SpawnPuck();
            }
        }
    }
}
