/*
 * Represents one of two menu teams. Start loads its color from ColorManager, using team1Color for
 * teamNumber 0 and team2Color otherwise. Update paints the background and the localized color name
 * every frame.
 */
using UnityEngine;

public class MenuTeam : MonoBehaviour {

    public int teamNumber;
    public TeamColor color;
    public MenuTeam otherTeam;
    public GameObject backgroundObject;
    public GameObject teamNameObject;
    public TextMesh teamNameText;
    public Texture2D[] teamNameTextures;

    /// <summary>
    /// Advances color by one TeamColor value, wrapping to 0, and recurses past the other team's
    /// color. The result is written back to the ColorManager slot chosen by teamNumber.
    /// </summary>
    public void CycleTeamColors()
    {
        int newColor = (int)color + 1;
        if (newColor >= System.Enum.GetNames(typeof(TeamColor)).Length)
        {
            newColor = 0;
        }
        color = (TeamColor)newColor;
        if (color == otherTeam.color)
        {
            CycleTeamColors();
        }

        if (teamNumber == 0)
        {
            ColorManager.team1Color = color;
        }
        else
        {
            ColorManager.team2Color = color;
        }
    }

    // Use this for initialization
    void Start () {
	    if (teamNumber == 0)
        {
            color = ColorManager.team1Color;
        }
        else
        {
            color = ColorManager.team2Color;
        }
	}
	
	// Update is called once per frame
	void Update () {
        backgroundObject.GetComponent<Renderer>().material.color = ColorManager.GetColor(color);

        if (MenuGlobals.menuManager.localizationManager.initialized)
        {
            // The key is "color_" plus the lowercased color string. It is read only once
            // localization has initialized.
            teamNameText.text = (string)LocalizationManager.gameTextHashTable["color_" + ColorManager.GetColorString(color).ToLower()];
        }
    }
}
