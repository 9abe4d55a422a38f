/*
 * Moves and sizes an underline under the highlighted element, which is the top of the menu
 * manager's element stack, and hides the line when that stack is empty or its top is null.
 */
using UnityEngine;

public class ArenaCreatorMenuUnderline : MonoBehaviour
{
    public GameObject lineMesh;

    void Update()
    {
        //If we're currently moved down an element, move the underline to the current element
        if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count > 0 &&
            ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1] != null)
        {
            lineMesh.SetActive(true);
            // Eases by deltaTime times 32, about 0.53 of the remaining gap per frame at 60 fps.
            this.transform.position = Vector3.Lerp(this.transform.position, ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1].transform.position, Time.deltaTime * 32.0f);
            if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1].useUnderline)
            {
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1].underlineWidth, 1.0f, 1.0f), Time.deltaTime * 32.0f);
            }
            else
            {
                // Elements with useUnderline false shrink the line to zero width while it stays
                // active.
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, new Vector3(0.0f, 1.0f, 1.0f), Time.deltaTime * 32.0f);
            }
        }
        // Otherwise, don't show the underline at all
        else
        {
            // While hidden, the transform keeps its last position and scale, so the line eases
            // from there when it is shown again.
            lineMesh.SetActive(false);
        }
    }

}
