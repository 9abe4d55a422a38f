/*
 * Sets both cameras' size and builds a two-column background texture of team colours split by a
 * light centre band. The band's proportions and the camera size depend on the screen's aspect
 * ratio.
 */
using UnityEngine;

public class PlayerSelectionCameraOverlay : MonoBehaviour {
    public Camera guiCamera;

    public void SetColor(Color team0Color, Color team1Color) {
        float aspect = (float)Screen.width / (float)Screen.height;

        // The two Map.map calls pair aspect 1.777 with a band half-height of 0.125 and size 7, and
        // aspect 1.333 with 0.1 and 9.3.
        float centerColumnSize = Map.map(aspect, 1.777f, 1.333f, 0.125f, 0.1f);

        float newProjSize = Map.map(aspect, 1.777f, 1.333f, 7f, 9.3f);

        GetComponent<Camera>().orthographicSize = newProjSize;
        guiCamera.orthographicSize = newProjSize;

        Texture2D background = new Texture2D(2, 128);

        for (int x = 0; x < 2; x++) {
            for (int y = 0; y < 128; y++) {
                // With 0.125, centerMin is 48 and centerMax is 80, so rows 0–46 get team1Color, 47
                // white, 48–79 light grey, 80 white and 81–127 team0Color.
                int centerMin = (int)(128f * (0.5f - centerColumnSize));
                int centerMax = (int)(128f * (0.5f + centerColumnSize));
                if (y < centerMin - 1) {
                    background.SetPixel(x, y, team1Color);
                } else if (y < centerMin) {
                    background.SetPixel(x, y, Color.white);
                } else if (y < centerMax) {
                    background.SetPixel(x, y, Color.Lerp(Color.grey, Color.white, 0.333f));
                } else if (y < centerMax + 1) {
                    background.SetPixel(x, y, Color.white);
                } else {
                    background.SetPixel(x, y, team0Color);
                }
            }
        }

        // Point filtering keeps the band edges hard when the 128 rows are stretched.
        background.filterMode = FilterMode.Point;

        background.Apply();
        GetComponent<ScreenOverlay>().texture = background;
    }

    void Start() {
        // team1Color fills the high rows and team2Color the low rows, the same pairing
        // PlayerBox_V2 uses for team 0 and team 1.
        SetColor(ColorManager.GetColor(ColorManager.team1Color), ColorManager.GetColor(ColorManager.team2Color));
    }
}
