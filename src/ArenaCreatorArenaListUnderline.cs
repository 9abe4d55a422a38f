/*
 * Holds a line mesh reference; its Update does nothing.
 */
using UnityEngine;

public class ArenaCreatorArenaListUnderline : MonoBehaviour {
	public GameObject lineMesh;
	void Update () {

	}
}
