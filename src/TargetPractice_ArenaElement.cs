/*
 * Pairs an arena piece's direction object with its target and holds only these references.
 */
using UnityEngine;

public class TargetPractice_ArenaElement : MonoBehaviour {

	public GameObject direction;
	public TargetPractice_Target target;

}
