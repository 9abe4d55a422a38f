/*
 * Tints the trail with the team color at alpha 0.2, then each frame eases the trail length toward
 * a value set by the ball's speed.
 */
using UnityEngine;

public class BallTrail : MonoBehaviour {

	public TrailRenderer trail;
	public Color blueTrailColor;
	public Color redTrailColor;
	
	void Start () {
		Color trailColor = ColorManager.GetColor(GetComponent<BallData>().team.teamColor);
		trailColor.a = 0.2f;
		trail.material.SetColor("_TintColor", trailColor);
	}
	
	void Update () {
		// Speeds from 8 to 15 map onto 0 to 0.25 seconds of trail, clamped to that range. The Lerp
		// at rate 6 smooths the change.
		trail.time = Mathf.Lerp(trail.time, Mathf.Clamp(Map.map(GetComponent<Rigidbody2D>().velocity.magnitude, 8, 15, 0, 0.25f), 0, 0.25f), Time.deltaTime*6);
	}
}
