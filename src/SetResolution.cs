using UnityEngine;

public class SetResolution : MonoBehaviour
{
    void Start()
    {
        // Set full screen resolution to native and with fullscreen set to true
        Resolution[] resolutions = Screen.resolutions;

        // Unity lists resolutions lowest first, so the last entry is the largest. An empty list
        // throws here.
        Screen.SetResolution(resolutions[(resolutions.Length - 1)].width, resolutions[(resolutions.Length - 1)].height, true);
    }
}
