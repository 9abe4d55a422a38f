/*
 * Cycles a text mesh's color through a gradient, advancing speed units per second from startTime
 * and wrapping from one back toward zero.
 */
using UnityEngine;

public class TextColorCycle : MonoBehaviour {
	public Gradient gradient;
	public float speed;
	public float startTime;
	private float currentTime = 0f;

	void Start () {
		currentTime = startTime;
	}

	void Update () {
		currentTime += Time.deltaTime * speed;
		if (currentTime > 1f) {
			currentTime -= 1f;
		}

		GetComponent<TextMesh>().color = gradient.Evaluate(currentTime);
	}
}
