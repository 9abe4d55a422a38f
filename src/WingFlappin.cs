/*
 * Sets the local X rotation each frame from Map.map of a sine of time times flapSpeed, passing the
 * ranges -1..1 and -25..25.
 */
using UnityEngine;

public class WingFlappin : MonoBehaviour
{
    public float flapSpeed;

    void Update()
    {
        transform.localRotation = Quaternion.Euler(Map.map(Mathf.Sin(Time.time * flapSpeed), -1f, 1f, -25f, 25f), 0f, 0f);
    }
}
