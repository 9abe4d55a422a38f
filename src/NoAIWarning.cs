/*
 * Slides the warning between offScreenPosition and the world point (0, 0, -5) by moving a 0–1
 * timer toward open at movementSpeed per second, with movementCurve shaping the motion.
 */
using UnityEngine;

public class NoAIWarning : MonoBehaviour
{
	public bool open;
	public AnimationCurve movementCurve;
	public float movementTimer;
	public float movementSpeed;
	public Vector3 offScreenPosition;

	void Update()
	{
		movementTimer = Mathf.MoveTowards( movementTimer, open ? 1 : 0, movementSpeed * Time.deltaTime );
		transform.position = Vector3.Lerp( offScreenPosition, new Vector3( 0, 0, -5 ), movementCurve.Evaluate( movementTimer ) );
	}
}
