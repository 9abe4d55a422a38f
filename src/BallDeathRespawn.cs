/*
 * Kills a ball, counts down its respawn and brings it back. Kill hides the mesh, can spawn a
 * team-colored blood splatter, clears every BallData ability flag, turns off collision and
 * physics, drops anything carried and adds a death. StartRespawn picks a spawn point with a small
 * random offset and starts respawnTimer. While the timer runs, Update slides the ball from
 * deathPosition toward that point, outside replays only. When the timer reaches zero, Update calls
 * Respawn, which restores the flags, physics and speed lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallDeathRespawn : MonoBehaviour {

    /// <summary>
    /// A value above 0 means a respawn is under way; Update does nothing otherwise.
    /// </summary>
    public float respawnTimer;                          //Respawn timer. Respawns when it ticks to 0.

    public Vector3 respawnPosition;                     //Position to respawn.

    /// <summary>
    /// In an obstacle course StartRespawn sets this to 2.75, and it keeps that value for later
    /// respawns.
    /// </summary>
    public float respawnLength = 5;

    public Vector3 deathPosition;                       //Position to spawn blood.

    public GameObject bloodSplatterPrefab;              //The prefab for a blood splatter

    public void Kill(bool bloodSplatter = true)
    {

        // Update's slide toward the spawn point starts from this position.
        deathPosition = transform.position;

        //Disable mesh.
        GetComponent<BallData>().ballMesh.SetActive(false);

        //Check if blood was set to true. Used in obstacle course maps to prevent blood decals staying on obstacles
        if (bloodSplatter)
        {

            GameObject splatter = Instantiate(bloodSplatterPrefab, this.transform.position, this.transform.rotation) as GameObject;
            splatter.GetComponent<BloodSplatter>().bloodColor = ColorManager.GetColor(GetComponent<BallData>().team.teamColor);
            splatter.GetComponent<BloodSplatter>().Initialize();
            splatter.transform.parent = Globals.gameManager.bloodSplatterManager.transform;

        }


        //Disable every state
        GetComponent<BallData>().alive = false;

        GetComponent<BallData>().canMove = false;
        GetComponent<BallData>().canCarry = false;
        GetComponent<BallData>().canCheck = false;
        GetComponent<BallData>().canBoost = false;
        GetComponent<BallData>().canShove = false;

        GetComponent<Collider2D>().enabled = false;
        // Kinematic, so physics forces don't move the ball while Update sets its position.
        GetComponent<Rigidbody2D>().isKinematic = true;

        //Drop the ball as a dumb way to make the ball being carried respawn as well.
        if (GetComponent<BallData>().carryObject != null)
        {

            GetComponent<BallHandling>().Drop(GetComponent<BallData>().carryObject, 0, true);

        }

        GetComponent<BallData>().playerData.deaths += 1;

    }

    public void StartRespawn()
    {

        if (Globals.gameManager.obstacleCourse)
            respawnLength = 2.75f;

        // The offset is up to 0.4 on x and on y.
        respawnPosition = GetComponent<BallData>().team.GetRandomSpawnPoint().transform.position + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0);
        respawnTimer = respawnLength;

        //Disable all possibly active visible states
        GetComponent<BallSpecialColors>().DeactivateSpecialColors();

        if (Globals.gameManager.obstacleCourse && !Globals.gameManager.obstacleCourseManager.gameEnded)
        {

            // Lives only go down while the course game has not ended.
            Globals.gameManager.obstacleCourseManager.livesRemaining -= 1;

            if (Globals.gameManager.obstacleCourseManager.livesRemaining <= 0)
            {

                // The score is 10 minus the remaining lives, so dropping from 1 to 0 gives 10. The
                // scene switch comes 2 seconds later.
                ChallengeManager.challengeScore = 10 - Globals.gameManager.obstacleCourseManager.livesRemaining;
                Globals.gameManager.obstacleCourseManager.Invoke("SwitchToEndGameScene", 2);

            }

        }

    }

    public void Respawn(Vector3 position, bool addRandomOffset = true)
    {

        respawnTimer = 0;
        
        //Enable mesh
        GetComponent<BallData>().ballMesh.SetActive(true);
        // Puts the mesh back at its resting depth. BallFall's Update pushes the mesh forward along
        // z while the ball is fallen.
        GetComponent<BallData>().ballMesh.transform.localPosition = new Vector3(0, 0, 0.35f);
        
        //Move to spawn
        transform.position = position;

        //Set behaviour states
        GetComponent<Collider2D>().enabled = true;

        GetComponent<BallData>().alive = true;

        GetComponent<BallData>().canMove = true;
        GetComponent<BallData>().canCarry = true;
        GetComponent<BallData>().canCheck = true;
        GetComponent<BallData>().canBoost = true;
        GetComponent<BallData>().canShove = true;

        GetComponent<BallData>().fallen = false;

        GetComponent<BallData>().visibleByCamera = true;

        GetComponent<BallHandling>().canCarryTimer = 0;

        // New empty lists drop every speed addition held before death, so BallData's next Update
        // computes totalSpeed from baseSpeed alone.
        GetComponent<BallData>().additionalSpeed = new List<SpeedAddition>();
        GetComponent<BallData>().additionalSpeedsToRemove = new List<SpeedAddition>();

        GetComponent<Collider2D>().enabled = true;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        //Enable possible color states
        GetComponent<BallSpecialColors>().ActivateSpecialColors();

        //Instantiate cool particles!
        GameObject particles = Instantiate(Globals.gameManager.particleManager.respawnParticlesPrefabs[(int)GetComponent<BallData>().team.teamColor], this.transform.position + Vector3.back / 2, Quaternion.identity) as GameObject;
        // The particle prefab is chosen by the team color's enum value, and the instance is
        // destroyed after 2 seconds.
        Destroy(particles, 2);

    }

    
    void Update()
    {

        // During replays the countdown is frozen.
        if (Globals.gameManager.replayManager.replaying)
            return;

        
        
        //This is the respawn countdown
        if (respawnTimer > 0)
        {

            respawnTimer -= Time.deltaTime;


            // Respawn sets respawnTimer to 0 and places the ball. The Lerp below then gets t =
            // (length - 0) / length = 1 and gives respawnPosition again.
            if (respawnTimer <= 0)
            {

                Respawn(respawnPosition);

            }

            // For example, with respawnLength 5 and 2.5 seconds left, t = 0.5 and the ball sits
            // halfway. BallFall.FallRespawn subtracts 2 from the timer, so with length 5 the slide
            // starts at t = 0.4.
            transform.position = Vector3.Lerp(deathPosition, respawnPosition, (respawnLength - respawnTimer) / respawnLength);

        }
        
    }

}
