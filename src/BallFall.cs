using UnityEngine;

/// <summary>
/// Detects a ball leaving the ground, hands the visible fall to a dummy, and kills and respawns the
/// ball.
/// </summary>
public class BallFall : MonoBehaviour
{

    private float fallSpeed;                    // The falling speed of the ball, increases over time.

    private Collider2D[] groundOverlap;
    private int groundMask;
    private bool onTheGround;                   //True if ball is on a solid ground

    public GameObject ballFallDummy;
    
    public void Fall()
    {

        if (Globals.gameManager.replayManager.replaying)
            return;
        
        //Dumb, but I need it very fast.
        if (GetComponent<BallData>().fallen == false && GetComponent<BallData>().alive == true)
        {
            
            BallFallDummySnapshot snapshot = new BallFallDummySnapshot(GetComponent<BallData>(),
                                                                       transform.position,
                                                                       transform.rotation,
                                                                       GetComponent<Rigidbody2D>().velocity);
            fallSpeed = 0;

            Globals.gameManager.ballFallDummyManager.CreateDummy(snapshot);
            // The snapshot is also stored in this frame's replay state so the fall can be shown
            // again in replay.
            GetComponent<ReplayStorage>().replayStates[Globals.gameManager.replayManager.frameCaptureNumber].ballFallDummy = snapshot;
            

            //Kill ball, without blood particles
            GetComponent<BallDeathRespawn>().Kill(false);

            GetComponent<BallDeathRespawn>().StartRespawn();

            
            if(Random.value < 0.4f)
                Globals.gameManager.soundManager.CreateSound(
                    Globals.gameManager.soundManager.cheeringOoohSounds[Random.Range(0, Globals.gameManager.soundManager.cheeringOoohSounds.Length)], 
                    3, 0.333f, 1, true);

        }

    }

    /// <summary>
    /// Subtracting 2 from the timer shortens the air time, so the pop-in animations do not play.
    /// </summary>
    public void FallRespawn()
    {

        if (Globals.gameManager.replayManager.replaying)
            return;
        
        //This is a dirty hack that prevents the score display and direction indicator from playing their pop-in animation, by removing the time needed to pass the respawn check.
        //This works because the respawn pop-in animation requires the ball to spend enough time in the air.
        GetComponent<BallDeathRespawn>().deathPosition = transform.position;
        GetComponent<BallDeathRespawn>().StartRespawn();
        GetComponent<BallDeathRespawn>().respawnTimer -= 2;

    }

    void Start()
    {

        //Fall stuff
        //Reference the collider2D array
        groundOverlap = new Collider2D[10];
        //Take layer reference by name
        groundMask = 1 << LayerMask.NameToLayer("Ground");

        //Set the boolean for nonsense purposes
        onTheGround = true;

    }

    void Update()
    {

        if (Globals.gameManager.replayManager.replaying)
            return;
        
        //Check if the ball overlaps ground colliders.
        onTheGround = Physics2D.OverlapCircleNonAlloc(transform.position, 0.4f, groundOverlap, groundMask) > 0;

        //Start falling if the ball is not on ground, and not falling.
        if (GetComponent<BallData>().fallen)
        {
            //Falling animation
            fallSpeed += Time.deltaTime * 20;
            // Falling speed builds by 20 per second squared, pushing the mesh along +Z, away from
            // the camera.
            GetComponent<BallData>().ballMesh.transform.localPosition += Vector3.forward * Time.deltaTime * fallSpeed;

        }
        else
        {
            if (!onTheGround)
            {

                Fall();

            }
        }

    }

}
