/*
 * Holds the shared goal target for score matches, steps it by one with a floor of one and no upper
 * limit, and shows it on a text mesh.
 */
using UnityEngine;

public class NumGoalsToWinManager : MonoBehaviour {
	public static int numGoalsToWin = 10;
	public TextMesh numGoalsToWinText;

	public void RefreshTextMesh () {
		numGoalsToWinText.text = numGoalsToWin.ToString();
	}

	public void MoreGoals () {
		numGoalsToWin++;
		RefreshTextMesh();
	}

	public void FewerGoals () {
		numGoalsToWin--;
		if (numGoalsToWin < 1)
			numGoalsToWin = 1;
		RefreshTextMesh();
	}

	void Start () {
		if (numGoalsToWin < 1)
			numGoalsToWin = 1;
		RefreshTextMesh();
	}
}
