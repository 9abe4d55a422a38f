using UnityEngine;
using System.Collections;

/// <summary>
/// Slides a loading panel in and out, keeping it on screen for at least three seconds.
/// </summary>
public class SaveBlade : MonoBehaviour {
	public GameObject loadingGraphic;

	private Vector3 onScreenPos;
	private Vector3 offScreenPos;
	private float slideSpeed = 10f;

	private float screenTimer = 0f;
	private bool visible = false;

	void Start () {
		onScreenPos = transform.localPosition;
		// The hidden position is six units left of where the panel was placed in the scene.
		offScreenPos = new Vector3(onScreenPos.x - 6f, onScreenPos.y, onScreenPos.z);
		transform.localPosition = offScreenPos;
	}

	void Update () {
		if (visible) {
			screenTimer += Time.deltaTime;
		} else {
			screenTimer = 0f;
		}

		Vector3 targetPos = visible ? onScreenPos : offScreenPos;

		// Lerp by a fixed fraction per frame, so the panel eases in and slows near its target.
		transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, slideSpeed * Time.deltaTime);
	}

	public void SetVisible (bool v) {
		// A hide request before three seconds on screen is delayed by the remaining time, then
		// reissued; a panel already hidden is hidden at once.
		if (!v && visible && screenTimer <= 3f) {
			StartCoroutine(WaitMinimumLength(3f - screenTimer));
			return;
		}
		visible = v;
		loadingGraphic.GetComponent<spin>().enabled = v;
	}

	IEnumerator WaitMinimumLength (float time) {
		yield return new WaitForSeconds(time);
		SetVisible(false);
	}
}
