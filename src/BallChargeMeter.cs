/*
 * Draws an arc on a LineRenderer whose span grows with the ball's carry charge, and only while
 * this ball carries something. Each frame the charge is turned into a start and end angle, and
 * numSegments points are spaced between them on a circle of circleRadius.
 */
using UnityEngine;

public class BallChargeMeter : MonoBehaviour
{

    public int numSegments;

    public float circleRadius;

    public LineRenderer lineRenderer;

    public BallHandling ballHandlingScript;
    public BallData ballDataScript;

    public Vector3 offset;

    private float startAngle;
    private float endAngle;
    
    void Update()
    {

        // With nothing carried the meter is hidden and the line's points are left as they were.
        if (ballDataScript.carryObject == null)
        {

            lineRenderer.enabled = false;
            return;

        }

        lineRenderer.enabled = true;


        // The ranges passed pair charge 0.5 with -90 for both angles, and charge 3 with -270 and
        // 90. The clamps keep the arc within one full turn.
        startAngle = Mathf.Clamp(Map.map(ballHandlingScript.ballCharge, 0.5f, 3, -90, -270), -270, -90);

        endAngle = Mathf.Clamp(Map.map(ballHandlingScript.ballCharge, 0.5f, 3, -90, 90), -90, 90);

        // During a replay both angles are 0, so every point sits at (circleRadius, 0, 0) and no
        // arc shows.
        if (Globals.gameManager.replayManager.replaying)
        {
            startAngle = 0;
            endAngle = 0;
        }

        for (int i = 0; i < numSegments; i++)
        {

            // Index 0 gets startAngle and index numSegments - 1 gets endAngle.
            float angle = Map.map(i, 0, numSegments - 1, startAngle, endAngle);

            Vector3 newPos = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * circleRadius,
                                         Mathf.Sin(angle * Mathf.Deg2Rad) * circleRadius,
                                         0);

            lineRenderer.SetPosition(i, newPos);

        }

    }

}
