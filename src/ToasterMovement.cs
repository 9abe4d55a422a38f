/*
 * Moves the object along its own right axis at a speed chosen once at start. When its local x
 * drops below -50, it is placed back at x 100 with a random y and z in the given ranges.
 */
using UnityEngine;

public class ToasterMovement : MonoBehaviour
{
    public float minY;
    public float maxY;
    public float minZ;
    public float maxZ;
    public int rangeLow;
    public int rangeHigh;
    private float moveSpeed;

    void Start()
    {
        // The int overload excludes rangeHigh, so speeds are whole numbers from rangeLow to
        // rangeHigh - 1.
        moveSpeed = Random.Range(rangeLow, rangeHigh);
    }

    void Update()
    {
        transform.Translate(Vector3.right * moveSpeed * Time.deltaTime, Space.Self);

        if(transform.localPosition.x < -50f)
        {
            Vector3 newPosition;
            newPosition = new Vector3();
            newPosition.x = 100f;
            newPosition.y = Random.Range(minY, maxY);
            newPosition.z = Random.Range(minZ, maxZ);

            transform.localPosition = newPosition;
        }
    }
}
