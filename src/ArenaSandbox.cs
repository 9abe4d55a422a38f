/*
 * Spawns arena pieces from a brush, parents each under a container chosen by type, and deletes
 * pieces whose cells cover a point. AddObject copies the brush's position, rotation and cell
 * offsets into the new piece's data, and DeleteSearch tests those cells container by container.
 * The objects list is created in Awake, so AddObject needs Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaSandbox : MonoBehaviour {
	
	public Transform floorContainer;
	public Transform wallContainer;
	public Transform spikeContainer;
	public Transform bumperContainer;
	public Transform boosterContainer;
	public Transform goalContainer;
	
	private List<ArenaObject> objects;
	
	private void Awake() {
		objects = new List<ArenaObject>();
	}
	
	public void AddObject(GameObject prefab, GameObject brushInstance) {
		
		Vector3 position = brushInstance.transform.position;
		Vector3 rotation = brushInstance.transform.eulerAngles;
		
		GameObject newObject = Instantiate(prefab, position, Quaternion.Euler(rotation)) as GameObject;
		
		// Instantiate places the transform but leaves the prefab's stored data as it was, so the
		// data is written here.
		newObject.GetComponent<ArenaObject>().properties.position = position;
		newObject.GetComponent<ArenaObject>().properties.rotation = rotation;
		
		// Copies the brush's possibly rotated offsets element by element into the new piece's
		// array, which must be at least as long as the brush's.
		for (int i = 0; i < brushInstance.GetComponent<ArenaObject>().properties.occupiedSpace.Length; i++) {
			
			newObject.GetComponent<ArenaObject>().properties.occupiedSpace[i].x = brushInstance.GetComponent<ArenaObject>().properties.occupiedSpace[i].x;
			newObject.GetComponent<ArenaObject>().properties.occupiedSpace[i].y = brushInstance.GetComponent<ArenaObject>().properties.occupiedSpace[i].y;
			
		}
		
		objects.Add(newObject.GetComponent<ArenaObject>());
		
		switch (newObject.GetComponent<ArenaObject>().properties.type) {
			
		case ObjectType.Floor:
			newObject.transform.parent = floorContainer;
			break;
			
		case ObjectType.Wall:
			newObject.transform.parent = wallContainer;
			break;
			
		case ObjectType.Spike:
			newObject.transform.parent = spikeContainer;
			break;
			
		case ObjectType.Bumper:
			newObject.transform.parent = bumperContainer;
			break;
		case ObjectType.Booster:
			newObject.transform.parent = boosterContainer;
			break;
		case ObjectType.Goal:
			newObject.transform.parent = goalContainer;
			break;
		// Pieces parented here are not scanned by DeleteSearch, which checks only the six
		// containers.
		default:
			newObject.transform.parent = transform;
			break;
		}
		
	}
	
	public void DeleteSearch(Vector2 location) {
		
		DeleteObjects(floorContainer, location);
		DeleteObjects(wallContainer, location);
		DeleteObjects(spikeContainer, location);
		DeleteObjects(bumperContainer, location);
		DeleteObjects(boosterContainer, location);
		DeleteObjects(goalContainer, location);
		
	}
	
	private void DeleteObjects(Transform parent, Vector2 location) {
		
		for (int i = 0; i < parent.childCount; i++) {
			
			ArenaObject current = parent.GetChild(i).GetComponent<ArenaObject>();
			
			for (int j = 0; j < current.properties.occupiedSpace.Length; j++) {
				
				// The cell is position plus offset, e.g. position (2,3) with offset (1,0) gives
				// (3,3); Unity's Vector2 == compares approximately.
				Vector2 currentSpace = new Vector2(current.properties.position.x + current.properties.occupiedSpace[j].x, current.properties.position.y + current.properties.occupiedSpace[j].y);
				
				if (currentSpace == location) {
					
					// The entry of this very object is removed; ids are not unique.
					objects.Remove(current);
					// Destroy takes effect at frame end, so the child stays in place and the index
					// loop skips nothing; break stops after the first matching cell.
					Destroy(current.gameObject);
					break;
				}
				
			}
		}
	}
}
