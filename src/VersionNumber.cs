/*
 * Each frame places this object 0.25 units inside the right screen edge, measured at depth 10.
 */
using UnityEngine;

public class VersionNumber : MonoBehaviour
{
	public Camera guiCamera;

	void Update()
	{
		Vector3 adjustedPos = transform.position;
		adjustedPos.x = guiCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10)).x - 0.25f;
		transform.position = adjustedPos;
	}
}
