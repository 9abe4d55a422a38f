/*
 * Holds an inspector-assigned array of ball materials for other components to read.
 */
using UnityEngine;

public class BallMaterialManager : MonoBehaviour
{
	public Material[] ballMaterials;
}
