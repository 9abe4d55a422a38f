/*
 * Each frame scales the object uniformly by aspect: Map.map pairs 16:9 (1.77777) with scale 1 and
 * square (1) with scaleAmount, 0.7 by default.
 */
using UnityEngine;

public class GUIScaling : MonoBehaviour
{

    public float scaleAmount = 0.7f;
    // Update is called once per frame
    void Update()
    {
        float screenRatio = ((float)Screen.width) / ((float)Screen.height);
        float targetScale = Map.map(screenRatio, 1.77777f, 1f, 1, scaleAmount);
        transform.localScale = Vector3.one * targetScale;
    }
}
