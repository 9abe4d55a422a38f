/*
 * Holds the ball, position, rotation and velocity captured when a ball falls. BallFall hands it to
 * the dummy manager and to the replay state.
 */
using UnityEngine;

[System.Serializable]
public class BallFallDummySnapshot
{

    public BallData ballData;
    public Vector3 position;
    public Quaternion rotation;
    /// <summary>
    /// Filled from a Rigidbody2D velocity, so z is 0.
    /// </summary>
    public Vector3 velocity;
    

    public BallFallDummySnapshot(BallData ballData_, Vector3 position_, Quaternion rotation_, Vector3 velocity_)
    {

        ballData = ballData_;
        position = position_;
        rotation = rotation_;
        velocity = velocity_;

    }

}
