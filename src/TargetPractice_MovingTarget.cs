/*
 * Moves the target vertically each frame to centerY plus movementCurve times movementRadius. The
 * curve's time advances more slowly for larger radii.
 */
using UnityEngine;

public class TargetPractice_MovingTarget : MonoBehaviour {

    public float centerY;
    public float movementRadius;
    public AnimationCurve movementCurve;

    float movementTimer = 0;
    float movementSpeed = 0;


	// Use this for initialization
	void Start () {
        // Speed is inversely proportional to the radius: a radius of 3 gives 0.525 / 3 = 0.175
        // units of curve time per second.
        movementSpeed = (1f / movementRadius) * 0.525f;
	}

    // Update is called once per frame
    void Update()
    {
        Vector3 tempPosition = transform.position;

        tempPosition.y = centerY + (movementCurve.Evaluate(movementTimer) * movementRadius);

        movementTimer += Time.deltaTime * movementSpeed;

        transform.position = tempPosition;
    }
}
