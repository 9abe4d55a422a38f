/*
 * Plays a one-shot banner. A timer runs from 0 to 1 over duration seconds, slideCurve moves the
 * stripe from x -20 to 20 and the text from -10 to 10 at verticalOffset, and fadeCurve sets the
 * stripe's alpha. Awake applies the first step, and the object destroys itself when the timer
 * reaches 1 or a replay starts.
 */
using UnityEngine;

public class SlideInMessage : MonoBehaviour {
    public GameObject stripeObject;
    public GameObject textObject;
    public float duration;
    public AnimationCurve slideCurve;
    public AnimationCurve fadeCurve;
    public float verticalOffset;
    public Color stripeColor;
    private float timer;
    /// <summary>
    /// The y of each position is replaced with verticalOffset on every Align; the text's z of -0.1
    /// keeps it in front of the stripe.
    /// </summary>
    private Vector3 stripeStartPosition = new Vector3(-20, 0, 0);
    private Vector3 stripeEndPosition = new Vector3(20, 0, 0);
    private Vector3 textStartPosition = new Vector3(-10, 0, -0.1f);
    private Vector3 textEndPosition = new Vector3(10, 0, -0.1f);

    void Awake() {
        Align();
    }

	void Update () {
        Align();

        if (Globals.gameManager.replayManager.replaying)
        {
            Destroy(gameObject);
        }
	}
    public void Align()
    {
        // For example, duration 2 with deltaTime 0.02 adds 0.01 per frame, so the banner lasts 100
        // frames. The step uses scaled time, so the banner freezes while timeScale is zero, and a
        // zero duration jumps straight to 1.
        timer = Mathf.MoveTowards(timer, 1, Time.deltaTime / duration);

        stripeStartPosition.y = verticalOffset;
        stripeEndPosition.y = verticalOffset;
        textStartPosition.y = verticalOffset;
        textEndPosition.y = verticalOffset;
        stripeObject.transform.position = Vector3.Lerp(stripeStartPosition, stripeEndPosition, slideCurve.Evaluate(timer));
        textObject.transform.position = Vector3.Lerp(textStartPosition, textEndPosition, slideCurve.Evaluate(timer));
        stripeColor.a = fadeCurve.Evaluate(timer);
        stripeObject.GetComponent<Renderer>().material.SetColor("_Color", stripeColor);

        if (timer >= 1)
        {
            Destroy(gameObject);
        }
    }
}
