/*
 * Distance in the x–y plane as the sum of absolute coordinate differences, with z ignored.
 */
using UnityEngine;

public static class ExtraMath
{
	public static float ManhattanDistance2D(Vector3 a, Vector3 b)
	{
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
	}
}
