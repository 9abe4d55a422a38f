/*
 * Runs the puck's state each frame. While carried, it records the carrier, shrinks its trail and
 * holds recentlyFiredTimer at 2. While loose, it fades to the neutral colour, restores the trail,
 * counts the timer down and re-enables collisions with every team member. FixedUpdate caps the
 * speed and returns the puck to its last clear spot when it ends up inside a wall or forcefield.
 * Collisions set the graphic's spin, play a rate-limited bounce sound, emit forcefield sparks and
 * push the puck off dynamic scenery it stays stuck against.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Puck : MonoBehaviour {
    public GameObject lastLastCarryer;
    public GameObject lastCarryer;
    public GameObject carryer;
    public float mass;
    public Color[] teamColors;
    public Color neutralColor;
    public GameObject puckGraphic;
    public TrailRenderer trail;
    public bool beingShotAtGoal;
    public float beingShotAtGoalTimer;
    /// <summary>
    /// Held at 2 while carried and counted down once the puck is loose, so it reaches 0 two seconds
    /// after release.
    /// </summary>
    public float recentlyFiredTimer;
    float lerpSpeed = 10;
    
    /// <summary>
    /// Last position and velocity seen outside walls and forcefields, plus a flag that tolerates
    /// one overlapped physics step before a reset.
    /// </summary>
    Vector3 lastSafePosition;
    Vector3 lastSafeVelocity;
    int safePositionFrameSkip;
    
    /// <summary>
    /// Trail length taken from the inspector, restored while the puck is loose.
    /// </summary>
    float trailTime;
    public float passTimer;
    
    public bool disrespecting;
    
    public bool shotFromOwnGoal;
    
    public GameObject disrespectFire;
    
    public ParticleSystem forcefieldParticles;
    
    void Start(){
        // Cached here before Update starts shrinking the trail.
        trailTime = trail.time;
        
        // Starting at 1 lets the very first bounce play its sound.
        timeSinceLastBounceSound = 1;
        
        // Unparented so the emitter keeps the world position and rotation set at each contact
        // instead of following the puck.
        forcefieldParticles.transform.parent = null;
        
        if(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.TARGETPRACTICE){
            forcefieldParticles.gameObject.SetActive(false);
        }
    }

    void Update(){
        if(carryer != null){
		    lastCarryer = carryer;
		    puckGraphic.GetComponent<PuckGraphic>().spinSpeed = 0;
		    
		    // Shrinks by 2 per second; for example, a trail time of 1 is gone after half a second.
		    trail.time = Mathf.MoveTowards(trail.time,0,Time.deltaTime * 2);
		    
		    recentlyFiredTimer = 2;
		    
		    // Carrying the puck after the round ends turns on the disrespect state, which
		    // ResetPuck clears.
		    if(Globals.gameManager.roundOver){
		        disrespecting = true;
		    }
	    }else{
	        GetComponent<Renderer>().material.color = Color.Lerp(GetComponent<Renderer>().material.color,neutralColor,Time.deltaTime * lerpSpeed);
	        
	        trail.time = Mathf.MoveTowards(trail.time,trailTime,Time.deltaTime * 2);
	        
	        if(recentlyFiredTimer >= 0){
	            recentlyFiredTimer -= Time.deltaTime;
	        }
	        
	        // Collision ignores set while the puck is carried are undone on every loose frame for
	        // each member of each team.
	        ResetPhysicsIgnore();
        }
        
        // Climbs back to 1 at one unit per second; since a sound needs it above 0.1, bounce sounds
        // are at least 0.1 s apart.
        timeSinceLastBounceSound = Mathf.MoveTowards(timeSinceLastBounceSound,1,Time.deltaTime);
        
        if(beingShotAtGoal){
            beingShotAtGoalTimer -= Time.deltaTime;
            if(beingShotAtGoalTimer <= 0){
                beingShotAtGoal = false;
            }
        }
        
        if(carryer != null && lastCarryer != null && lastCarryer.GetComponent<BallData>().team == carryer.GetComponent<BallData>().team){
            passTimer += Time.deltaTime;
        }
        
        // The fire effect shows only while disrespecting, outside replays and outside target
        // practice.
        disrespectFire.SetActive(disrespecting && !Globals.gameManager.replayManager.replaying && !(ChallengeManager.currentChallenge.challengeType == Challenge.ChallengeType.TARGETPRACTICE));
    }
    
    void FixedUpdate(){
        // Speed is capped at 90; the bounce pitch mapping below also tops out at 90.
        if(GetComponent<Rigidbody2D>().velocity.magnitude > 90){
            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * 90;
        }
        
        // The first physics step overlapping a wall or forcefield within radius 0.1 is tolerated,
        // and the second in a row resets the puck to the last clear position and velocity; any
        // clear step refreshes those values.
        if(Physics2D.OverlapCircle(new Vector2(transform.position.x,transform.position.y),0.1f,(1 << LayerMask.NameToLayer("Forcefield") | (1 << LayerMask.NameToLayer("Wall"))))){
            if(safePositionFrameSkip == 0){
                safePositionFrameSkip = 1;
            }else{
                ResetPuck(lastSafePosition,lastSafeVelocity);
            }
        }else{
            lastSafePosition = transform.position;
            lastSafeVelocity = GetComponent<Rigidbody2D>().velocity;
            safePositionFrameSkip = 0;
        }
    }
    
    /// <summary>
    /// Makes any carrier drop the puck, then places it with the given velocity and no angular
    /// velocity; the defaults are the origin and rest.
    /// </summary>
    public void ResetPuck(Vector3 position = new Vector3(),Vector2 velocity = new Vector2()){
        if(carryer != null){
            carryer.GetComponent<BallHandling>().Drop(gameObject,0,false);
        }
        
        lastCarryer = null;
        transform.position = position;
        GetComponent<Rigidbody2D>().velocity = velocity;
        GetComponent<Rigidbody2D>().angularVelocity = 0f;
        
        disrespecting = false;
    }
    
    float timeSinceLastBounceSound;
    float stuckTimer;
    
    void OnCollisionEnter2D(Collision2D c){
        // Spin comes from the angle between the contact normal and the travel direction, times 150
        // and times speed over 2.5, clamped to ±500. For example, a 10° difference at speed 2.5
        // gives 1500, which is clamped to 500.
        float angularMod = Mathf.DeltaAngle((Mathf.Atan2(c.contacts[0].normal.y, c.contacts[0].normal.x) * Mathf.Rad2Deg),(Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg)) * 150 * (GetComponent<Rigidbody2D>().velocity.magnitude / 2.5f);
		angularMod = Mathf.Clamp(angularMod,-500,500);
        puckGraphic.GetComponent<PuckGraphic>().spinSpeed = angularMod;
        
        // Only a loose puck plays bounce sounds and emits sparks.
        if(carryer == null){
            // Volume maps 0 to 50 speed onto 0.1 to 0.8, and pitch maps 0 to 90 onto 0.5 to 1.333.
            float bounceVolume = Map.map(GetComponent<Rigidbody2D>().velocity.magnitude,0,50,0.1f,0.8f);
	        float bouncePitch = Map.map(GetComponent<Rigidbody2D>().velocity.magnitude,0,90,0.5f,1.333f);
            if(timeSinceLastBounceSound > 0.1f){
                Globals.gameManager.soundManager.CreateSound(Globals.gameManager.soundManager.wallBounceSound, 3.0f, bounceVolume, bouncePitch, true, new Vector3());
                timeSinceLastBounceSound = 0;
            }
            
            if(c.collider.gameObject.layer == LayerMask.NameToLayer("Forcefield")){
                // The particle count is scaled from speed by Map.map, from the range 0–25 to 0–45.
                int particleCount = (int)Map.map(GetComponent<Rigidbody2D>().velocity.magnitude,0,25,0,45);
                forcefieldParticles.transform.position = c.contacts[0].point;
                forcefieldParticles.transform.rotation = Quaternion.LookRotation(-c.contacts[0].normal);
                forcefieldParticles.Emit(particleCount);
            }
        }
    }
    
    /// <summary>
    /// A loose puck touching dynamic scenery for more than 0.25 s is pushed away from the scenery's
    /// parent on every step it stays in contact.
    /// </summary>
    void OnCollisionStay2D(Collision2D c){
        if(carryer == null){
            if(c.collider.gameObject.layer == LayerMask.NameToLayer("DynamicScenery")){
                if(stuckTimer > 0.25f){
                    GetComponent<Rigidbody2D>().AddForce((transform.position - c.collider.gameObject.transform.parent.position).normalized * 500 * Time.deltaTime);
                }
                stuckTimer += Time.deltaTime;
            }
        }
    }
    
    /// <summary>
    /// Leaving the scenery resets the stuck timer, so the 0.25 s delay applies again on the next
    /// contact.
    /// </summary>
    void OnCollisionExit2D(Collision2D c){
        if(carryer == null){
            if(c.collider.gameObject.layer == LayerMask.NameToLayer("DynamicScenery")){
                stuckTimer = 0;
            }
        }
    }
    
    /// <summary>
    /// Turns collisions back on between the puck and every member of every team.
    /// </summary>
    void ResetPhysicsIgnore(){
	    for(int i=0; i<Globals.gameManager.teams.Count; i++){
		    for(int j=0; j<Globals.gameManager.teams[i].members.Count; j++){
		        Physics2D.IgnoreCollision(Globals.gameManager.teams[i].members[j].GetComponent<Collider2D>(),GetComponent<Collider2D>(),false);
		    }
	    }
    }
    
    /// <summary>
    /// Marks the puck as shot from its own goal for half a second; it only runs when started with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator DisableSelfGoals(){
        shotFromOwnGoal = true;
        yield return new WaitForSeconds(0.5f);
        shotFromOwnGoal = false;
    }
}
