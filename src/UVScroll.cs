/*
 * Scrolls the named texture by adding scrollSpeed times frame time to its offset.
 */
using UnityEngine;
using UnityEngine.Audio;

public class UVScroll : MonoBehaviour 
{
    public Vector2 scrollSpeed;
    public string propertyName;

	void Update ()
	{
        // Using .material makes a per-renderer copy, so objects that share the material do not
        // scroll.
        GetComponent<Renderer>().material.SetTextureOffset(propertyName, GetComponent<Renderer>().material.GetTextureOffset(propertyName) + scrollSpeed * Time.deltaTime);
	}
}
