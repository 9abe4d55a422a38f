/*
 * Its only method, Start, is empty, so attaching this component does nothing.
 */
using UnityEngine;

public class IncrementTotalMatches : MonoBehaviour {

	void Start () {
	}
}
