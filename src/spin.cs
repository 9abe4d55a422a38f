using UnityEngine;

public class spin : MonoBehaviour
{
    public Vector3 globalSpeed;
    public Vector3 localSpeed;

    void Update()
    {
        // globalSpeed turns about the world axes, localSpeed about the object's own. Speeds are
        // in degrees per second.
        transform.Rotate(globalSpeed * Time.deltaTime, Space.World);
        transform.Rotate(localSpeed * Time.deltaTime, Space.Self);
    }
}
