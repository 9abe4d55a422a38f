/*
 * Holds an inspector-assigned array of goal materials for other components.
 */
using UnityEngine;

public class GoalMaterialManager : MonoBehaviour {
	
	public Material[] goalMaterials;
}
