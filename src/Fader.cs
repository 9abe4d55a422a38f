/*
 * Fades a loading screen's graphics, puck sprite and text together by moving one shared alpha
 * toward a target each frame. FadeIn and FadeOut only set the target, FadeIn also playing
 * fadeSound when assigned. ImmediateIn writes alpha 1 straight to the visuals without changing
 * currentAlpha, which Update writes to them again on the next frame.
 */
using UnityEngine;

public class Fader : MonoBehaviour
{
    public GameObject loadingText;
    public SpriteRenderer loadingPuck;
    
    public GameObject[] loadingGraphics;

    /// <summary>
    /// Alpha units per scaled second: a full 0 to 1 fade takes about a third of a second, and it
    /// freezes while Time.timeScale is 0.
    /// </summary>
    private float fadeSpeed = 3;
    private float currentAlpha;
    private float targetAlpha;

    public AudioSource fadeSound;

    void Update()
    {
        // MoveTowards never overshoots the target, so alpha stays within 0 to 1.
        currentAlpha = Mathf.MoveTowards(currentAlpha, targetAlpha, Time.deltaTime * fadeSpeed);

        foreach (GameObject thisObject in loadingGraphics)
        {
            Color graphicColor = thisObject.GetComponent<Renderer>().material.color;
            // Only alpha changes; each graphic keeps its own RGB.
            graphicColor.a = currentAlpha;
            thisObject.GetComponent<Renderer>().material.color = graphicColor;
        }

        Color loadingPuckColor = loadingPuck.color;
        loadingPuckColor.a = currentAlpha;
        loadingPuck.color = loadingPuckColor;

        Color textColor = loadingText.GetComponent<TextMesh>().color;
        textColor.a = currentAlpha;
        loadingText.GetComponent<TextMesh>().color = textColor;
    }

    public void FadeIn()
    {
        targetAlpha = 1;

        if (fadeSound != null)
        {
            fadeSound.Play();
        }
    }

    public void ImmediateIn()
    {
        foreach (GameObject thisObject in loadingGraphics)
        {
            Color graphicColor = thisObject.GetComponent<Renderer>().material.color;
            graphicColor.a = 1;
            thisObject.GetComponent<Renderer>().material.color = graphicColor;
        }

        Color loadingPuckColor = loadingPuck.color;
        loadingPuckColor.a = 1;
        loadingPuck.color = loadingPuckColor;

        Color textColor = loadingText.GetComponent<TextMesh>().color;
        textColor.a = 1;
        loadingText.GetComponent<TextMesh>().color = textColor;
    }

    public void FadeOut()
    {
        targetAlpha = 0;
    }
}
