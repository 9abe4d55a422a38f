/*
 * Marks a course piece with its number, a corner flag and a link object whose renderer is hidden
 * on Start.
 */
using UnityEngine;

public class ObstacleCourse_Element : MonoBehaviour {

	public GameObject linkObject;

	public bool corner;

	public int elementNumber;

	void Start () {

		linkObject.GetComponent<Renderer>().enabled = false;

	}

}
