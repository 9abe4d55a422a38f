/*
 * Holds the timed-match length in seconds, changes it in whole-minute steps with a floor of one
 * minute, and shows it as minutes and seconds.
 */
using UnityEngine;

public class GameTimerManager : MonoBehaviour {
	public static float gameLength = 300f;
	public TextMesh gameLengthText;

	public void RefreshTextMesh () {
		string minuteCorrection = string.Empty;
		// Pads seconds below ten with a zero, so 300 shows as 5:00 and 65 as 1:05.
		if (gameLength % 60f < 10f) minuteCorrection = "0";
		gameLengthText.text = ((int)(gameLength / 60f)).ToString() + ":" + minuteCorrection + ((int)(gameLength % 60f)).ToString();
	}

	public void MoreTime () {
		gameLength += 60f;
		RefreshTextMesh();
	}

	public void LessTime () {
		gameLength  -= 60f;
		if (gameLength < 60f)
			gameLength = 60f;
		RefreshTextMesh();
	}

	void Start () {
		if (gameLength < 60f)
			gameLength = 60f;
		RefreshTextMesh();
	}
}
