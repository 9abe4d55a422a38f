/*
 * Rewrites the selected account's stats every frame. Each line is the localized label for its text
 * mesh's key, a space, and the value; the oopsies line shows selfGoals.
 */
using UnityEngine;

public class ProfileStats : MonoBehaviour 
{
	public TextMesh winsText;
	public TextMesh lossesText;
	public TextMesh goalsText;
	public TextMesh oopsiesText;
	public TextMesh deathsText;
	public TextMesh checksText;

	public TextMesh holdTimeText;

	void Update()
	{

		winsText.text = LocalizationManager.gameTextHashTable[winsText.GetComponent<LocalizedTextMesh>().textKey] + " " + MenuGlobals.menuManager.selectedAccount.wins.ToString();
		lossesText.text = LocalizationManager.gameTextHashTable[lossesText.GetComponent<LocalizedTextMesh>().textKey] + " " + MenuGlobals.menuManager.selectedAccount.losses.ToString();
		goalsText.text = LocalizationManager.gameTextHashTable[goalsText.GetComponent<LocalizedTextMesh>().textKey] + " " + MenuGlobals.menuManager.selectedAccount.goals.ToString();
		oopsiesText.text = LocalizationManager.gameTextHashTable[oopsiesText.GetComponent<LocalizedTextMesh>().textKey] + " " + MenuGlobals.menuManager.selectedAccount.selfGoals.ToString();
		checksText.text = LocalizationManager.gameTextHashTable[checksText.GetComponent<LocalizedTextMesh>().textKey] + " " + MenuGlobals.menuManager.selectedAccount.checks.ToString();
		deathsText.text = LocalizationManager.gameTextHashTable[deathsText.GetComponent<LocalizedTextMesh>().textKey] + " " + MenuGlobals.menuManager.selectedAccount.deaths.ToString();

		float timeInSeconds = MenuGlobals.menuManager.selectedAccount.holdTime;
		string sExtra = string.Empty;
		// Pads seconds below 10 with a zero. For 125.7 s, 125.7/60 gives 2 and 125.7%60 = 5.7
		// gives "0" + 5, so "2:05"; 600 s gives "10:00".
		if(timeInSeconds % 60 < 10)
		{
			sExtra = "0";
		}
		holdTimeText.text = LocalizationManager.gameTextHashTable[holdTimeText.GetComponent<LocalizedTextMesh>().textKey] + " " + ((int)(timeInSeconds/60)) + ":" + sExtra + ((int)(timeInSeconds%60));
	}
}
