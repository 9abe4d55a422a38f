using UnityEngine;

public class spin : MonoBehaviour
{
    public Vector3 globalSpeed;
    public Vector3 localSpeed;

    void Update()
    {
        // Both calls rotate in local space, since Rotate defaults to Space.Self. Speeds are in
        // degrees per second.
        transform.Rotate(globalSpeed * Time.deltaTime);
        transform.Rotate(localSpeed * Time.deltaTime, Space.Self);
    }
}
