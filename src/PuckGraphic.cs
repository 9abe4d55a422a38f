/*
 * Spins about world z at spinSpeed degrees per second, slowing by 25 each second.
 */
using UnityEngine;

public class PuckGraphic : MonoBehaviour {
    public float spinSpeed;

	void Update () {
	    transform.Rotate(0,0,spinSpeed * Time.deltaTime,Space.World);
	    spinSpeed = Mathf.MoveTowards(spinSpeed,0,Time.deltaTime * 25);
	}
}
