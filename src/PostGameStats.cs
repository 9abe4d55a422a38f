/*
 * Builds the end-of-match table after saving data. The first player's team and win flag decide the
 * winner, whose color tints the background and whose players are listed first. Rows sit half a
 * unit apart from y 0.75 downward, and the shared rowNum counter runs across both teams, with the
 * losing team's name in a two-row gap between them. The final row count sets how far the scroller
 * may move.
 */
using UnityEngine;

public class PostGameStats : MonoBehaviour {
	public GameObject statsRowPrefab;
	public Camera cam;

	public Color blueTeamBGColor;
	public Color redTeamBGColor;

	public GameObject blueTeamName;
	public GameObject redTeamName;

	public EndGameStatsScroller endGameStatsScroller;
	public TextMesh titleText;

	public GameObject[] backgroundObjects;
	public Texture2D redTeamBackgroundTexture;
	public Texture2D blueTeamBackgroundTexture;

	private int rowNum = 0;
	
	/// <summary>
	/// Adds one row for each player on team 0, each half a unit below the last; rowNum carries over
	/// between calls so the two teams stack.
	/// </summary>
	void AddTeam0 () {
		for (int i = 0; i < PlayerSelectionManager_V2.players.Count; i++) {
			if (PlayerSelectionManager_V2.players[i].team == 0) {
				GameObject statsRow = Instantiate(statsRowPrefab, new Vector3(0f, -rowNum * 0.5f + 0.75f, 0f), Quaternion.identity) as GameObject;
				// playerData is assigned right after Instantiate, before StatsRow.Start runs and
				// reads it.
				statsRow.GetComponent<StatsRow>().playerData = PlayerSelectionManager_V2.players[i];
				statsRow.transform.parent = transform;
				rowNum++;
			}
		}
	}
	
	/// <summary>
	/// Same as AddTeam0, for team 1.
	/// </summary>
	void AddTeam1 () {
		for (int i = 0; i < PlayerSelectionManager_V2.players.Count; i++) {
			if (PlayerSelectionManager_V2.players[i].team == 1) {
				GameObject statsRow = Instantiate(statsRowPrefab, new Vector3(0f, -rowNum * 0.5f + 0.75f, 0f), Quaternion.identity) as GameObject;
				statsRow.GetComponent<StatsRow>().playerData = PlayerSelectionManager_V2.players[i];
				statsRow.transform.parent = transform;
				rowNum++;
			}
		}
	}

	void Start () {
		DataManager.Instance.Save();

		bool blueWins = false;

		// Only the first player is checked: on team 0 their win flag decides, and on team 1 a loss
		// means team 0 won. Any other team value leaves blueWins false.
		if (PlayerSelectionManager_V2.players[0].team == 0) {
			if (PlayerSelectionManager_V2.players[0].winner) {
				blueWins = true;
			}
		} else if (PlayerSelectionManager_V2.players[0].team == 1) {
			if (!PlayerSelectionManager_V2.players[0].winner) {
				blueWins = true;
			}
		}

		// Reset so placement starts at the top.
		rowNum = 0;

		if (blueWins) {
			// blue wins
			for (int i = 0; i < backgroundObjects.Length; i++) {
				backgroundObjects[i].GetComponent<Renderer>().material.color = ColorManager.GetColor(ColorManager.team1Color);
			}
			// The winning header is fixed at y 1.2, above the first row at 0.75.
			blueTeamName.transform.position = new Vector3(-6f, 1.2f, 0f);
			AddTeam0();
			// Example: with three winners rowNum is 3, and adding 2 gives 5, so the other header
			// sits at -5 * 0.5 + 0.75 = -1.75 and that team's first row at rowNum 6, y -2.25.
			rowNum += 2;
			redTeamName.transform.position = new Vector3(-6f, -rowNum * 0.5f + 0.75f, 0f);
			rowNum++;

			// The localized color name is looked up with the key "color_" plus the lowercased
			// color string.
			string blue = (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team1Color).ToLower()];
			titleText.text = blue + " team wins!";

			AddTeam1();
		} else {
			// red wins
			for (int i = 0; i < backgroundObjects.Length; i++) {
				backgroundObjects[i].GetComponent<Renderer>().material.color = Color.Lerp(ColorManager.GetColor(ColorManager.team2Color), Color.grey, 0.3f);
				backgroundObjects[i].GetComponent<Renderer>().material.color = ColorManager.GetColor(ColorManager.team2Color);
			}
			redTeamName.transform.position = new Vector3(-6f, 1.2f, 0f);
			AddTeam1();
			rowNum += 2;
			blueTeamName.transform.position = new Vector3(-6f, -rowNum * 0.5f + 0.75f, 0f);
			rowNum++;

			string red = (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team2Color).ToLower()];
			titleText.text = red + " team wins!";

			AddTeam0();
		}

		string blueColor = (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team1Color).ToLower()];
		string redColor = (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(ColorManager.team2Color).ToLower()];


		blueTeamName.GetComponent<TextMesh>().text = blueColor;
		redTeamName.GetComponent<TextMesh>().text = redColor;

		// Each row beyond eight adds half a unit of scroll: 12 rows give 2, and eight or fewer
		// give 0.
		endGameStatsScroller.maxScroll = Mathf.Clamp((rowNum - 8) * 0.5f, 0f, Mathf.Infinity);
	}
}
