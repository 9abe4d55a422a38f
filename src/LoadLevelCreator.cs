using UnityEngine;

/// <summary>
/// Listens for the C key each frame; pressing it currently does nothing.
/// </summary>
public class LoadLevelCreator : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.C))
		{
		}
	}
}
