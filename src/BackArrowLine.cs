/*
 * While Backspace, Escape or button B for controller -1 is held and the options panel is closed, a
 * line grows along linePoints at a steady world speed. Reaching the end returns to the main menu,
 * and letting go resets it. The full path is redrawn on lineBackground every frame. arrowTip is
 * shown only near the end.
 */
using UnityEngine;

public class BackArrowLine : MonoBehaviour {

    public GameObject lineObject;
    public GameObject lineBackground;
    public GameObject[] linePoints;
    public GameObject arrowTip;
    float arrowSpeed = 2f;

    bool growing = false;
    /// <summary>
    /// Progress counted in points: the integer part is the last point reached, and the fraction is
    /// how far along the next segment.
    /// </summary>
    float arrowTimer = 0f;

    void Update()
    {
        lineBackground.GetComponent<LineRenderer>().SetVertexCount(linePoints.Length);
        for (int i = 0; i < linePoints.Length; i++)
        {
            // Offset 1 unit along z so the background path sits at a different depth from the
            // growing line.
            lineBackground.GetComponent<LineRenderer>().SetPosition(i, linePoints[i].transform.position + new Vector3(0f, 0f, 1f));
        }

        growing = false;
        if (Input.GetKey(KeyCode.Backspace) || Input.GetKey(KeyCode.Escape))
        {
            growing = true;
        }

        if (InputSurrogate.Instance.GetButton(-1, ControlButtons.B))
        {
            growing = true;
        }

        if (growing && !MenuGlobals.menuManager.playerSelectionOptions_Manager.optionsOpened) {
            // Dividing by the current segment's length makes arrowSpeed a world speed. With
            // arrowSpeed 2 and a 4-unit segment, arrowTimer rises by 0.5 per second.
            float inverseSegmentLength = 1f / Vector3.Distance(linePoints[Mathf.Clamp((int)arrowTimer, 0, linePoints.Length - 1)].transform.position, linePoints[Mathf.Clamp((int)arrowTimer + 1, 0, linePoints.Length - 1)].transform.position);
            arrowTimer = Mathf.MoveTowards(arrowTimer, linePoints.Length, Time.deltaTime * inverseSegmentLength * arrowSpeed);
            // One point beyond the last reached point is drawn so the moving end shows. For
            // example, arrowTimer 1.5 gives 3 vertices: points 0 and 1 exactly, and vertex 2
            // between points 1 and 2 at the timer's fraction.
            int pointsToDraw = Mathf.Clamp((int)arrowTimer + 2, 2, linePoints.Length);
            lineObject.GetComponent<LineRenderer>().SetVertexCount(pointsToDraw);
            for (int i = 0; i < pointsToDraw; i++)
            {
                if (i < arrowTimer)
                {
                    lineObject.GetComponent<LineRenderer>().SetPosition(i, linePoints[i].transform.position);
                }else if (i > 0) {
                    lineObject.GetComponent<LineRenderer>().SetPosition(i, Vector3.Lerp(linePoints[i - 1].transform.position, linePoints[i].transform.position, Map.map(arrowTimer, i - 1, i, 0f, 1f)));
                }
            }
        }else
        {
            // Releasing the input restarts progress from zero and hides the growing line.
            arrowTimer = 0f;
            lineObject.GetComponent<LineRenderer>().SetVertexCount(0);
        }
        arrowTip.SetActive(arrowTimer > linePoints.Length - 0.1f);

        // Completing the line clears color assignment and the player list, then loads MainMenu.
        if (arrowTimer >= linePoints.Length)
        {
            ColorManager.colorsAssigned = false;
            PlayerSelectionManager_V2.players = new System.Collections.Generic.List<PlayerData>();
            UserProfileDisplay.comingBackFromOtherScene = true;
            Application.LoadLevel("MainMenu");
        }
    }
}
