/*
 * Tweens one wheel letter's opacity, grey brightness and scale toward the targets that
 * PlayerBox_CreateAccountName sets. Each value moves at fadeSpeed per second, size twice as fast,
 * and all of them are applied to the renderer every frame, with opacity passed through fadeCurve
 * to become alpha.
 */
using UnityEngine;

public class PlayerBox_Letter : MonoBehaviour {

	public float targetOpacity;
	public float currentOpacity;

	public float targetBrightness;
	public float currentBrightness;

	public float currentSize;
	public float targetSize;

	public AnimationCurve fadeCurve;

	public float fadeSpeed = 6.0f;

	private Vector3 startingScale;

	/// <summary>
	/// Sets both current and target opacity, so the change is instant and no fade plays.
	/// </summary>
	public void SetVisibility(bool visible)
    {
        if (visible)
        {
            GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            targetOpacity = 1.0f;
            currentOpacity = 1.0f;
        }
        else
        {
            GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            targetOpacity = 0.0f;
            currentOpacity = 0.0f;
        }
    }

	void Start ()
    {

		// The scale is captured once, so currentSize multiplies the original scale and doesn't
		// compound.
		startingScale = transform.localScale;

	}

	void Update()
	{

		if (currentOpacity != targetOpacity)
		{
			currentOpacity = Mathf.MoveTowards(currentOpacity, targetOpacity, Time.deltaTime * fadeSpeed);
		}

		if (currentBrightness != targetBrightness)
		{
			currentBrightness = Mathf.MoveTowards(currentBrightness, targetBrightness, Time.deltaTime * fadeSpeed);
		}

		if (currentSize != targetSize)
		{
			currentSize = Mathf.MoveTowards(currentSize, targetSize, Time.deltaTime * fadeSpeed * 2.0f);
		}

		GetComponent<Renderer>().material.color = new Color(currentBrightness, currentBrightness, currentBrightness, fadeCurve.Evaluate(currentOpacity));
		transform.localScale = startingScale * currentSize;

	}

}
