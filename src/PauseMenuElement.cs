/*
 * A text item in the pause menu graph. Select and Deselect only recolor its TextMesh, the links
 * name its navigation targets, and it starts deselected.
 */
using UnityEngine;

public class PauseMenuElement : MonoBehaviour
{
	public PauseMenuElement connectedAbove, connectedBelow, connectedRight, connectedLeft;

	public void Select()
	{
		GetComponent<TextMesh>().color = Globals.gameManager.lightGreyColor;
	}

	public void Deselect()
	{
		GetComponent<TextMesh>().color = Globals.gameManager.darkGreyColor;
	}

	private void Start()
	{
		Deselect();
	}
}
