/*
 * Applies the transparency sort mode chosen in the Inspector to this object's camera when it
 * starts.
 */
using UnityEngine;

public class CameraSortMode : MonoBehaviour
{
	public TransparencySortMode sortMode;

	void Start()
	{
		GetComponent<Camera>().transparencySortMode = sortMode;
	}
}
