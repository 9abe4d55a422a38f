// Stand-in for Unity's standard-asset image effects GrayscaleEffect and ScreenOverlay: components holding their settings; nothing is rendered.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
    public Texture textureRamp;
    public float rampOffset;
}

public class ScreenOverlay : MonoBehaviour
{
    public Texture2D texture;
    public float intensity = 1f;
}
