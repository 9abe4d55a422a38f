/*
 * Each frame, places this object vertically by passing the aspect ratio to Map.map with range
 * 1.77777 to 1 and output 0 to 3. When footer is set, the offset is negated so the object moves
 * down instead.
 */
using UnityEngine;

public class HeaderOffset : MonoBehaviour {

    public bool footer;

	void Update () {
        float aspectRatio = (float)Screen.width / Screen.height;
        float positionOffset = Map.map(aspectRatio, 1.77777f, 1f, 0f, 3f);
        if (footer)
        {
            positionOffset = -positionOffset;
        }
        transform.localPosition = new Vector3(0f, positionOffset, 0f);
    }
}
