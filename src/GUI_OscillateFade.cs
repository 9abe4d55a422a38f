/*
 * Pulses the renderer's alpha along a sine wave between min and max, keeping the RGB captured at
 * start.
 */
using UnityEngine;

public class GUI_OscillateFade : MonoBehaviour
{
	public float timer;
	public float speed;
	public float min;
	public float max;

	Color startingColor;

	void Start()
	{
		startingColor = GetComponent<Renderer>().material.color;
	}

	void Update()
	{
		timer += Time.deltaTime * speed;
		// Map.map turns sin's -1..1 range into min..max, so speed sets the wave rate in radians
		// per second.
		startingColor.a = Map.map(Mathf.Sin(timer), -1, 1, min, max);
		GetComponent<Renderer>().material.color = startingColor;
	}
}
