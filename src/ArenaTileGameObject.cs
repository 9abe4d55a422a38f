/*
 * Attaches an ArenaTile value to a scene object.
 */
using UnityEngine;

[System.Serializable]
public class ArenaTileGameObject : MonoBehaviour
{
	public ArenaTile currentTile;
}
