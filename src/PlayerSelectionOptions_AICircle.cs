/*
 * Grows or shrinks one AI circle: ActivateCircle sets a target of 1 or 0, and Update moves
 * currentSize toward it at 6 per second, a sixth of a second end to end, scaling through
 * scaleCurve up to 2.5.
 */
using UnityEngine;

public class PlayerSelectionOptions_AICircle : MonoBehaviour {
	public float targetSize = 0;
	public float currentSize = 0;
	public AnimationCurve scaleCurve;
	private float scaleSpeed = 6;

	public void ActivateCircle(bool circleActive){
		if(circleActive){
			targetSize = 1;
		}else{
			targetSize = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.localScale	= Vector3.one * Map.map(scaleCurve.Evaluate(currentSize), 0, 1, 0, 2.5f);

		currentSize				= Mathf.MoveTowards(currentSize, targetSize, Time.deltaTime * scaleSpeed);
	}
}
