/*
 * Loads the scene named by levelName as soon as this object starts.
 */
using UnityEngine;

public class LoadLevelImmediately : MonoBehaviour
{
	public string levelName;

	void Start()
	{
		Application.LoadLevel( levelName );
	}
}
