/*
 * Rotates about Z by rotationCurve times rotationDistance, added to the angle the object had at
 * start, replaying the curve from 0 to 1 in a loop.
 */
using UnityEngine;

// Oscillate back and fourth on the Z axis (for the XBLA legal logo).
public class SpinOscillate : MonoBehaviour
{
    public AnimationCurve rotationCurve;
    public float rotationDistance;
    public float rotationSpeed;
    public float rotationTimer = 0f;
    private float startingRotation;

    void Start()
    {
        startingRotation = transform.localEulerAngles.z;
    }

    void Update()
    {
        float amount = rotationCurve.Evaluate(rotationTimer) * rotationDistance;

        // rotationSpeed is in loops per second, so 0.5 takes two seconds. The timer snaps back to
        // 0 on reaching 1, so a curve whose ends differ jumps at the wrap.
        rotationTimer = Mathf.MoveTowards(rotationTimer, 1f, Time.deltaTime * rotationSpeed);

        if(rotationTimer >= 1f)
        {
            rotationTimer = 0f;
        }

        transform.localEulerAngles = new Vector3(0f, 0f, startingRotation + amount);
    }
}
