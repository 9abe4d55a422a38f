/*
 * Each frame, sets this object's local x to moveCurve evaluated at the screen's width-to-height
 * ratio. x is mirrored to the left when negative is set, and y and z are held at zero.
 */
using UnityEngine;

public class HorizontalGUIAdjuster : MonoBehaviour {

    public AnimationCurve moveCurve; //aspect ratio/horizontal movement
    public bool negative;

    void Update () {
        float aspectRatio = (float)Screen.width / Screen.height;
        if (negative){
            transform.localPosition = new Vector3(-moveCurve.Evaluate(aspectRatio), 0f, 0f);
        }else{
            transform.localPosition = new Vector3(moveCurve.Evaluate(aspectRatio), 0f, 0f);
        }
    }
}
