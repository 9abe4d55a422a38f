using UnityEngine;

public class BallCatRoll : MonoBehaviour {

    public GameObject objectWithRigidbody;	//The object for this to follow.

    private float rotSpeed = 90;	//The speed at which it rotates.


	void Update () {

        //Make the ball rotate based off velocity

        transform.Rotate(0, -objectWithRigidbody.GetComponent<Rigidbody2D>().velocity.x * Time.deltaTime * rotSpeed, 0, Space.World);
        // Horizontal velocity spins the mesh around world Y and vertical velocity around world X,
        // giving a rolling look at rotSpeed degrees per unit of speed per second.
        transform.Rotate(objectWithRigidbody.GetComponent<Rigidbody2D>().velocity.y * Time.deltaTime * rotSpeed, 0, 0, Space.World);

	}

}
