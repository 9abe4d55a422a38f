/*
 * Bumper that pushes pucks and balls away on contact and plays a squash-and-stretch bounce on its
 * first child. Start moves the root to the child's spot and zeroes the child's local offset, so
 * the animation runs around the root. PlayBounceAnimation restarts the wave at strength 0.2, and
 * Update shrinks that strength toward zero at bounceDecay per second. For example, 0.2 at 0.333
 * per second lasts about 0.6 seconds. A hit also plays a sound, raises the crowd's action level
 * and records this bumper in a replay state. Balls get ten times the puck force and a controller
 * rumble.
 */
using UnityEngine;

public class Bumper : MonoBehaviour {

    public float power;

    float bouncePower;
    float bounceTime;

    public float bounceSpeed = 30f;
    public float bounceDecay = 0.333f;

    void Start() {
        transform.position = transform.GetChild(0).transform.position;
        transform.GetChild(0).transform.localPosition = Vector3.zero;
    }



    void Update() {
        bouncePower = Mathf.MoveTowards(bouncePower, 0, Time.deltaTime * bounceDecay);
        // bounceTime grows at real time but stops at 100.
        bounceTime = Mathf.MoveTowards(bounceTime, 100, Time.deltaTime);

        if (bouncePower > 0) {
            // At bounceTime 0 with power 0.2 this gives height 0.2. That is scale (1.2, 1.2, 0.4)
            // and a z offset of 0.3, swinging with cosine at bounceSpeed radians per second.
            float currentBounceHeight = Mathf.Cos(bounceTime * bounceSpeed) * bouncePower;
            transform.GetChild(0).transform.localScale = new Vector3(1 + currentBounceHeight, 1 + currentBounceHeight, 1 - currentBounceHeight * 3);
            transform.GetChild(0).transform.localPosition = new Vector3(0, 0, currentBounceHeight * 1.5f);
        }
    }



    public void PlayBounceAnimation() {
        bounceTime = 0;
        bouncePower = 0.2f;
    }

    void OnCollisionEnter2D(Collision2D collision2D) {
        if (Globals.gameManager.replayManager.replaying) {
            return;
        }
            

        // The push is the centre-to-centre offset times power, not normalized, so a puck hit
        // farther from the centre gets a larger force.
        if (collision2D.gameObject.GetComponent<Puck>()) {

            //SFX
            Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.bumperSound, 1.5f, 0.75f, UnityEngine.Random.Range(0.9f, 1.05f));

            //Play Bounce Animation
            PlayBounceAnimation();

            //The only thing we need to do on a puck
            collision2D.gameObject.GetComponent<Rigidbody2D>().AddForce((collision2D.gameObject.transform.position - transform.position) * power);

            //Gotta release that pass
            if (collision2D.gameObject.GetComponent<Puck>().carryer != null) {
                // A carried puck is dropped by its carrier so the bump can send it loose.
                collision2D.gameObject.GetComponent<Puck>().carryer.GetComponent<BallHandling>().Drop(collision2D.gameObject, 0.25f, false);
            }


            //Add to the cheer rate
            Globals.gameManager.cheeringManager.actionLevel += 0.05f;

            //Replay Functionality
            Globals.gameManager.puck.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].bumper = this;
        }

                

        if (collision2D.gameObject.GetComponent<BallData>()) {

            //SFX
            Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.bumperSound, 1.5f, 0.666f, UnityEngine.Random.Range(0.9f, 1.05f));


            //Play Bounce Animation
            PlayBounceAnimation();

            //Push the ball away from the bumper
            collision2D.gameObject.GetComponent<Rigidbody2D>().AddForce((collision2D.gameObject.transform.position - transform.position) * (power * 10));

            //Add to the cheer rate
            Globals.gameManager.cheeringManager.actionLevel += 0.075f;

            //Replay Functionality
            collision2D.gameObject.GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].bumper = this;

            //Vibrate the thingy
            collision2D.gameObject.GetComponent<BallVibrator>().presetVibrate(rumblePreset.Bumper);

        }


    }

}
