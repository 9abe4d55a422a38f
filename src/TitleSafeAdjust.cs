using UnityEngine;
using UnityEngine.UI;

public class TitleSafeAdjust : MonoBehaviour
{
    public float minSize;
    public float maxSize;

    public static bool receivedNewValue;

    private void UpdateValue()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateZoom(float zoomAmount)
    {
    }
}
