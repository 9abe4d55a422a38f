/*
 * Pushes the door back toward zero rotation with a fixed torque whenever it has swung more than
 * 2.5 degrees either way.
 */
using UnityEngine;

public class SwingingDoor : MonoBehaviour
{
    public float targetAngle;
    private float motorPower;

    void Update()
    {
        float angle = transform.eulerAngles.z;

        // Convert to a -180 to 180 degree value
        while(angle > 180f)
            angle -= 360f;

        while(angle < -180f)
            angle += 360f;

        // Euler z arrives as 0..360; after wrapping, 350 becomes -10 and gets positive torque, and
        // angles within ±2.5 get none.
        if(angle > 2.5f)
        {
            GetComponent<Rigidbody2D>().AddTorque(-100f * Time.deltaTime);
        }
        else if(angle < -2.5f)
        {
            GetComponent<Rigidbody2D>().AddTorque(100f * Time.deltaTime);
        }
    }
}
