/*
 * Blinks the localized instant-replay label on and off.
 */
using UnityEngine;

public class InstantReplayText : MonoBehaviour
{
	float timer;

	void Update ()
	{
		// Dividing by 0.2 makes each 0-to-1 cycle last 0.2 seconds; the text is blank for the
		// first 0.3 of the cycle and shown for the rest.
		timer += Time.deltaTime / 0.2f;
		if (timer > 1)
		{
			timer = 0;
		}
		else if (timer > 0.3f)
		{
			GetComponent<TextMesh>().text = (string)LocalizationManager.gameTextHashTable["inGame_instantReplay"];
		}
		else
		{
			GetComponent<TextMesh>().text = string.Empty;
		}
	}
}
