/*
 * Empty behaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class LevelTagline : MonoBehaviour
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
