/*
 * Makes its object drift back and forth along z with the sine of time. A random phase offset keeps
 * copies from moving in step.
 */
using UnityEngine;

public class MoveUpScript : MonoBehaviour {
	private Vector3 _newPosition;
	private float randomOffset;
	
	void Start() {
		// With int arguments, Random.Range returns 0 to 99, excluding 100.
		randomOffset = Random.Range (0, 100);
	}
	
	void Update() {
		_newPosition = transform.position;
		_newPosition.z = _newPosition.z + (Mathf.Sin (Time.time + randomOffset) * Time.deltaTime);
		transform.position = _newPosition;
	}
}
