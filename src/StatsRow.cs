/*
 * On start, fills one stats row from its player data: name, goals, own goals, deaths and checks.
 * The robot head is hidden for human players and kept for AI players. One specific AI name also
 * gets the fire texture and a name color that cycles through hues every frame.
 */
using UnityEngine;

public class StatsRow : MonoBehaviour {
	public TextMesh nameText;
	public TextMesh goalsText;
	public TextMesh selfGoalsText;
	public TextMesh deathsText;
	public TextMesh checksText;
	public GameObject robotHead;
	public Color blueColor;
	public Color redColor;
	public Texture2D fireTexture;

	public PlayerData playerData;

	void Start () {
		nameText.text = playerData.account.name;
		goalsText.text = playerData.goals.ToString();
		selfGoalsText.text = playerData.selfGoals.ToString();
		deathsText.text = playerData.deaths.ToString();
		checksText.text = playerData.checks.ToString();
		if (playerData.AI) {
			if (playerData.account.name == "49TH STREET") {
				robotHead.GetComponent<Renderer>().material.mainTexture = fireTexture;
			}
		} else {
			robotHead.SetActive(false);
		}
	}

	void Update () {
		if (playerData.account.name == "49TH STREET") {
			// Time is tripled and taken modulo one, so the hue wraps every third of a second;
			// brightness is passed as 2.
			nameText.color = HSBColor.ToColor(new HSBColor(Time.time * 3f % 1f, 1f, 2f));
		}
	}

}
