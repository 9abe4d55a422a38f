/*
 * Holds a placed piece's serializable data and applies it to the transform and material; the
 * update methods change only the data, so SyncProperties must run before a change is seen.
 */
using UnityEngine;

[System.Serializable]
public class ArenaObjectData {
	
	public int id;
	public ObjectType type;
	public Vector3 position;
	public Vector3 rotation;
	/// <summary>
	/// Cell offsets from position that ArenaSandbox adds to position when searching for pieces to
	/// delete.
	/// </summary>
	public Vector2[] occupiedSpace;
	public Color tint;
	
}

public class ArenaObject: MonoBehaviour {
	
	public ArenaObjectData properties;
	public Sprite thumbnail;

	public void SyncProperties() {
		transform.position = properties.position;
		transform.rotation = Quaternion.Euler(properties.rotation);
		GetComponent<Renderer>().material.color = properties.tint;
	}
	
	public void UpdateColor(Color color) {
		properties.tint = color;
	}
	
	public void UpdatePosition(Vector3 position, Vector3 rotation) {
		properties.position = position;
		properties.rotation = rotation;
	}
	
}
