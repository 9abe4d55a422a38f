/*
 * Pushes pucks and balls along slopeDirection while they stay inside the trigger.
 */
using UnityEngine;

public class Slope : MonoBehaviour
{
    public Vector2 slopeDirection;

    void OnTriggerStay2D(Collider2D collder2D)
    {
        if(collder2D.gameObject.GetComponent<Puck>() || collder2D.gameObject.GetComponent<BallData>())
        {
            // In physics callbacks, Time.deltaTime is the fixed step, so the force scales with it.
            collder2D.gameObject.GetComponent<Rigidbody2D>().AddForce(slopeDirection * Time.deltaTime);
        }
    }
}
