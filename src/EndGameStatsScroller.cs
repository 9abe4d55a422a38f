/*
 * Scrolls an end-of-game stats panel vertically from the keyboard or the left stick, easing its
 * position toward a clamped target height on every frame.
 */
using UnityEngine;

public class EndGameStatsScroller : MonoBehaviour
{
	float targetScroll;

	public float maxScroll;

	float scrollSpeed = 3f;

	void Update()
	{
		// Eases instead of snapping, covering about deltaTime*10 of the remaining distance each
		// frame; x and z are forced to 0.
		transform.position = Vector3.Lerp(transform.position, new Vector3(0, targetScroll, 0), Time.deltaTime * 10f);
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
		{
			targetScroll -= Time.deltaTime * scrollSpeed;
		}
		if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
		{
			targetScroll += Time.deltaTime * scrollSpeed;
		}
		// Left stick with a 0.2 dead zone, with speed scaling by how far it is pushed.
		if (Mathf.Abs(InputSurrogate.Instance.GetAxis(-1, ControlAxes.LeftVertical)) > 0.2f)
		{
			targetScroll += Time.deltaTime * scrollSpeed * InputSurrogate.Instance.GetAxis(-1, ControlAxes.LeftVertical);
		}

		// Clamped after input so the target stays between 0 and maxScroll.
		targetScroll = Mathf.Clamp(targetScroll, 0, maxScroll);
	}
}
