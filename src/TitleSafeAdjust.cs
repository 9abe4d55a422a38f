/*
 * Sets the camera's orthographic size from the stored DisplayArea fraction whenever the static
 * receivedNewValue flag is raised, then lowers the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleSafeAdjust : MonoBehaviour
{
    public float minSize;
    public float maxSize;

    public static bool receivedNewValue;

    private void UpdateValue()
    {
        UpdateZoom(float.Parse(DataManager.Instance.GetString("DisplayArea", "0.5")));
    }

    void Start()
    {
    }

    void Update()
    {
        // The flag is static, so the first instance whose Update sees it uses it up.
        if (receivedNewValue)
        {
            receivedNewValue = false;
            UpdateValue();
        }
    }

    public void UpdateZoom(float zoomAmount)
    {
        // A value of 0 gives maxSize and 1 gives minSize; the default 0.5 lands halfway. Lerp
        // clamps values outside 0..1.
        GetComponent<Camera>().orthographicSize = Mathf.Lerp(maxSize, minSize, zoomAmount);
    }
}
