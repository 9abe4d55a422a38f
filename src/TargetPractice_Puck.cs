using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A puck in target practice. Once it has entered the arena it removes itself when it slows down.
/// </summary>
public class TargetPractice_Puck : MonoBehaviour {

    public bool enteredArena = false;

    public TargetPractice_PuckSpawner puckSpawner;
	
	// Update is called once per frame
	void Update () {
        //This makes SURE that pucks get destroyed eventually.
        if(enteredArena) {
            // A speed below 2 counts as stopped. Destroying it then stops spent pucks from piling
            // up.
            if(GetComponent<Rigidbody2D>().velocity.magnitude < 2) {
                DestroyPuck();
            }
        }
	}

    public void DestroyPuck() {
        // Updates the spawner's count and removes the puck from the generator list before the
        // object goes away, so the list never holds a destroyed puck.
        Globals.gameManager.targetPracticeManager.puckSpawner.pucksDestroyed++;

        //Remove self from list
        Globals.gameManager.targetPracticeGenerator.pucks.Remove(this);

        //Commence destruction!
        Destroy(gameObject);
    }
}
