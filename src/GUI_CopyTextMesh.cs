/*
 * Copies the parent TextMesh's text onto this one every frame.
 */
using UnityEngine;

public class GUI_CopyTextMesh : MonoBehaviour
{
	void Update()
	{
		GetComponent<TextMesh>().text = transform.parent.GetComponent<TextMesh>().text;
	}
}
