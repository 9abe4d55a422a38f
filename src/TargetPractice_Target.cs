/*
 * A target that breaks when an object with a Puck component touches it, as long as the generator's
 * list still holds a live entry. Breaking spawns pieces flung by the puck's velocity, adds to the
 * challenge score and removes this target from the list. When nothing live remains, it adds 30
 * seconds to the timer and generates a new level.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetPractice_Target : MonoBehaviour {

    public GameObject brokenTargetPrefab;

	// Use this for initialization
	void Start () {
        // Flattens z to zero and gives each target a random spin about z.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);//start with z at ZERO
        transform.Rotate(0, 0, Random.Range(0, 360));
    }

    public void BreakTarget () {

        ChallengeManager.challengeScore++;

        if (Globals.gameManager.targetPracticeGenerator.targets.Contains(this)) {
            Globals.gameManager.targetPracticeGenerator.targets.Remove(this);
        }
        //See if there are still targets on the field
        bool targetsOnTheField = false;
        // Destroyed targets compare equal to null, so a list made only of such entries counts as
        // empty.
        for (int i = 0; i < Globals.gameManager.targetPracticeGenerator.targets.Count; ++i) {
            if (Globals.gameManager.targetPracticeGenerator.targets[i] != null) {
                targetsOnTheField = true;
                break;
            }
        }

        // Once the last live target is gone, the player earns 30 more seconds and GenerateLevel
        // builds a fresh list of targets.
        if (Globals.gameManager.targetPracticeGenerator.targets.Count <= 0 || !targetsOnTheField) {
            Globals.gameManager.guiTimer.timeLeft += 30;

            //New Batch of Levels
            Globals.gameManager.targetPracticeGenerator.GenerateLevel();
        }

        // The small delay lets the rest of this frame's code still use the object.
        Destroy(gameObject, 0.01f);
    }


    void OnTriggerEnter2D(Collider2D c) {

        if(c.gameObject.GetComponent<Puck>()) {

            //See if there are still targets on the field
            bool targetsOnTheField = false;
            for (int i = 0; i < Globals.gameManager.targetPracticeGenerator.targets.Count; ++i) {
                if (Globals.gameManager.targetPracticeGenerator.targets[i] != null) {
                    targetsOnTheField = true;
                    break;
                }
            }


            // This check runs before BreakTarget removes this target, so the target's own entry
            // counts as live.
            if (targetsOnTheField) {

                //Break here
                GameObject instantiatedGO = GameObject.Instantiate(brokenTargetPrefab, transform.position, transform.rotation) as GameObject;

                for (int i = 0; i < instantiatedGO.transform.childCount; ++i) {
                    //Get velocity from ball and randomize it a bit
                    Vector2 usedVelocity = new Vector2((c.GetComponent<Rigidbody2D>().velocity.x * 5) + Random.Range(-20f, 20f), (c.GetComponent<Rigidbody2D>().velocity.y * 5) + Random.Range(-20f, 20f));

                    // Subtracting the centre-to-piece direction pushes each piece outward by 200.
                    // This is on top of five times the puck's velocity plus up to 20 of random
                    // spread per axis.
                    usedVelocity -= ((Vector2)(instantiatedGO.transform.position - instantiatedGO.transform.GetChild(i).position).normalized * 200);
                    
                    instantiatedGO.transform.GetChild(i).GetComponent<Rigidbody2D>().AddForce(usedVelocity);
                    instantiatedGO.transform.GetChild(i).GetComponent<Rigidbody2D>().AddTorque(Random.Range(-5, 5));
                }

                BreakTarget();
            }

            // This runs after BreakTarget, which may already have rebuilt the list. The puck is
            // destroyed when the list is empty or when no live target was found before the hit.
            if (Globals.gameManager.targetPracticeGenerator.targets.Count <= 0 || !targetsOnTheField) {
                Destroy(c.gameObject);
            }
        }
    }
}
