using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds per-ball state and stats; totalSpeed is rebuilt every frame from baseSpeed plus the active
/// speed additions.
/// </summary>
public class BallData : MonoBehaviour 
{

	public PlayerData playerData;					//Reference to the account associated with this ball's actions
	public TeamData team;							//This ball's team assignment
    public int playerNumber;

    public Color ballColor;                         //The ball's paint color
    public GameObject ballMesh;						//Reference to the visible mesh of the ball

    public GameObject[] coloredObjects;

    public GameObject robotIndicator;

    public GameObject obstructionCollider;

	#region Stats



    public float mass;                              //How heavy the ball is
    
	public float baseSpeed;						    //Speed for non-charged/non-sprinting states

    public List<SpeedAddition> additionalSpeed;
    public List<SpeedAddition> additionalSpeedsToRemove;
    public float totalSpeed;

    public float strength;						    //How powerful the ball is

	#endregion


    public GameObject carryObject;					//Object currently carrying
	public bool AI;									//True if controled by ai


	#region States

	public bool alive;								// Dead ball doesnt move. Simple.
	public bool fallen;								// A bit dumb. Needed for the fall check and respawn.
	
	public bool canMove;							// Disabled when ball dead.
	public bool canCarry;							// If false, cant pick up anything, or drop.
	public bool canCheck;							// Used when ball picks up another ball, or is about to be picked up by another ball.
	public bool canBoost;							// Used when ball boost ability is on cooldown, and while getting picked up.
	public bool canShove;							// Used when the ball is in the air.

    public bool visibleByCamera;                    // Is the ball visible by a camera eye?
	#endregion


	// Used in power boost ability cooldown.
	public float boostTimer;
    

    /// <summary>
    /// The addition is given this ball as its parent so it can call back later.
    /// </summary>
    public void AddAdditionalSpeed(SpeedAddition speed)
    {

        additionalSpeed.Add(speed);
        speed.parentBall = this;

    }

    /// <summary>
    /// Removal is queued rather than done now, because an addition may ask to be removed from
    /// inside its own Update while the list is being iterated.
    /// </summary>
    public void RemoveAdditionalSpeed(SpeedAddition speed)
    {

        additionalSpeedsToRemove.Add(speed);

    }

    #region Update

    void Update()
    {

        // Updates boost ability cooldown state
        if (boostTimer > 0)
        {

            boostTimer -= Time.deltaTime;

            // Boost is enabled again only at the moment the timer crosses zero; canBoost is not
            // touched while no cooldown runs.
            if (boostTimer <= 0)
            {
                canBoost = true;
            }
        }

        totalSpeed = baseSpeed;

        foreach (SpeedAddition addition in additionalSpeed)
        {

            addition.Update();

            totalSpeed += addition.speed;

            // Clamping inside the loop means an addition is applied to a running total already
            // floored at zero, so order matters: base 5, then -8, then +4 gives 4, not 1.
            if (totalSpeed < 0)
                totalSpeed = 0;
        }

        foreach (SpeedAddition addition in additionalSpeedsToRemove)
        {
            additionalSpeed.Remove(addition);
        }

        // Removals go after the iteration so the list is never modified while it is enumerated.
        additionalSpeedsToRemove = new List<SpeedAddition>();

    }

    #endregion

}
