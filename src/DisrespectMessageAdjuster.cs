/*
 * Rewrites a slide-in message's localized text with a running count each time another disrespect
 * is added.
 */
using UnityEngine;

public class DisrespectMessageAdjuster : MonoBehaviour
{
	/// <summary>
	/// Starts at 1, so the first AddDisrespect call shows x2.
	/// </summary>
	int numDisrespects = 1;

	public void AddDisrespect()
	{
		numDisrespects++;
		GetComponent<SlideInMessage>().textObject.GetComponent<TextMesh>().text = (string)LocalizationManager.gameTextHashTable["inGame_disrespect"] + " x" + numDisrespects;
	}
}
