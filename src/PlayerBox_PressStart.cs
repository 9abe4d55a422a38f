/*
 * Slides the account display for the press-start state up from y -0.666 to 0 along movementCurve,
 * taking about 0.25 s after each Initialize.
 */
using UnityEngine;

public class PlayerBox_PressStart : MonoBehaviour {
    public PlayerBox_V2 playerBox;

    float animationSpeed = 4f;
    float animationTimer = 0f;

    public AnimationCurve movementCurve;

    public PlayerBox_AccountDisplay accountDisplay;

    public void Initialize(PlayerBox_V2 playerBox_) {
        playerBox = playerBox_;

        animationTimer = 0f;
        accountDisplay.SetVisibility(false);
        accountDisplay.targetOpacity = 1f;
    }

    void Update() {
        // The curve is evaluated before the timer advances, so the first frame after Initialize
        // shows the start position.
        accountDisplay.transform.localPosition = new Vector3(0f, Map.map(movementCurve.Evaluate(animationTimer), 0f, 1f, -0.666f, 0f), 0f);
        animationTimer = Mathf.MoveTowards(animationTimer, 1f, Time.deltaTime * animationSpeed);


    }
}
