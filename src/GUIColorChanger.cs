/*
 * Each frame eases every listed material's RGB toward color while keeping its current alpha; at 60
 * fps Time.deltaTime * 16 closes about 27% of the gap.
 */
using UnityEngine;

public class GUIColorChanger : MonoBehaviour
{
    public Color color;
    public GameObject[] objects;

    private float lerpSpeed = 16;

    void Update()
    {
        foreach (GameObject thisObject in objects)
        {
            Color targetColor = new Color(color.r, color.g, color.b, thisObject.GetComponent<Renderer>().material.color.a);
            thisObject.GetComponent<Renderer>().material.color = Color.Lerp(thisObject.GetComponent<Renderer>().material.color, targetColor, Time.deltaTime * lerpSpeed);
        }
    }
}
