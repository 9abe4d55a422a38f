using UnityEngine;

/// <summary>
/// Placing this in a scene clears the loading fill on arrival.
/// </summary>
public class FadeLoadingOnRedirect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Ensures the loading fill goes down.
        ProfileManager.Instance.loadingFader.FadeOut();
    }

}
