/*
 * Bounces the object each frame between its local origin and bouncePeakPosition.
 */
using UnityEngine;

public class Bounce : MonoBehaviour
{
    public Vector3 bouncePeakPosition;
    public float bounceSpeed;

    public float timeOffset;

    void Update()
    {
        // Abs keeps the factor in 0..1, so the object never passes below its origin; timeOffset
        // shifts where each copy is in its hop.
        float bounceAmount = Mathf.Abs(Mathf.Sin(Time.time * bounceSpeed + timeOffset));

        transform.localPosition = bouncePeakPosition * bounceAmount;
    }
}
