/*
 * Data-only component holding an arena's menu settings, set in the Inspector; cameraZoom defaults
 * to 24 and no logic is defined here.
 */
using UnityEngine;

public class ArenaDummy : MonoBehaviour {

    public string levelName;
    public string name_localizationTag;
    public string description_localizationTag;
    public int difficulty;
    public Color tintColor;
    public string reccomendedPlayers;
    public string categoryName;
    public int listIndex;
    public float cameraZoom = 24;
}
