/*
 * Rebuilds the rotation each frame from the start rotation plus sine wobbles on X, Y and Z, each
 * with its own speed and magnitude in degrees.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour
{
    public Vector3 speed;
    public Vector3 magnitude;

    Quaternion startRot;

    void Start()
    {
        startRot = transform.localRotation;
    }

    void Update()
    {
        // Resetting first stops the wobble from building up across frames.
        transform.localRotation = startRot;

        transform.Rotate(Mathf.Sin(Time.time * speed.x) * magnitude.x, 0f, 0f, Space.Self);
        transform.Rotate(0f, Mathf.Sin(Time.time * speed.y) * magnitude.y, 0f);
        transform.Rotate(0f, 0f, Mathf.Sin(Time.time * speed.z) * magnitude.z, Space.Self);
    }
}
