/*
 * When a ball whose BallData allows both moving and boosting enters this trigger, it gets a push
 * along its current direction of travel. The hit also spawns a particle, plays a sound, raises the
 * crowd's action level, records this booster in the ball's replay state for the current capture
 * frame and rumbles the controller. Afterwards the ball can't boost again until something outside
 * this class sets canBoost back.
 */
using UnityEngine;

public class Boost : MonoBehaviour {

    /// <summary>
    /// Force magnitude applied along the ball's normalized velocity. A ball at rest has a zero
    /// normalized velocity, so it gets no push at all.
    /// </summary>
    public float boostSpeed;

    void OnTriggerEnter2D(Collider2D collider2D) {
        if(collider2D.gameObject.GetComponent<BallData>() &&  collider2D.gameObject.GetComponent<BallData>().canMove && collider2D.gameObject.GetComponent<BallData>().canBoost) {

            // Nothing fires or is recorded while a replay is playing back.
            if (Globals.gameManager.replayManager.replaying) {
                return;
            }
            //Create the particle
            GameObject instantiatedBoostParticle = GameObject.Instantiate(Globals.gameManager.particleManager.activateBoostParticlePrefab, transform.position + new Vector3(0, 0, -0.1f), Quaternion.identity) as GameObject;
            // The particle is destroyed after 5 seconds, so every boost leaves no object behind.
            Destroy(instantiatedBoostParticle, 5f);

            //Play a sound
            Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.boostSound, 1.5f, 0.333f, UnityEngine.Random.Range(0.95f, 1f));
            
            //Add extra force
            collider2D.gameObject.GetComponent<Rigidbody2D>().AddForce((collider2D.gameObject.GetComponent<Rigidbody2D>().velocity.normalized) * boostSpeed);

            //Remove the ball's power to BOOST! again...
            collider2D.gameObject.GetComponent<BallData>().canBoost = false;
            // canBoost and the 0.25 timer are written together on the ball; this class only ever
            // sets canBoost to false.
            collider2D.gameObject.GetComponent<BallData>().boostTimer = 0.25f;

            //Add to the cheer rate
            Globals.gameManager.cheeringManager.actionLevel += 0.015f;

            //Replay Functionality
            collider2D.gameObject.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].boost = this;


            //Vibrate the controller
            collider2D.gameObject.GetComponent<BallVibrator>().presetVibrate(rumblePreset.Booster);
        }


    }
  
}
