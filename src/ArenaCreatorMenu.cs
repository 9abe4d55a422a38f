/*
 * Slides a menu panel every frame toward its on-screen position while it or any of its childMenus
 * is the open menu, and toward its off-screen position otherwise.
 */
using UnityEngine;

public class ArenaCreatorMenu : MonoBehaviour
{
    public ArenaCreatorMenuElement startingElement;
    public ArenaCreatorMenu[] childMenus;
    public Vector3 onScreenPosition;
    public Vector3 offScreenPosition;
    public ArenaCreatorArenaList arenaListObject;

    void Update()
    {
        bool showThisMenu = false;
        for (int i = 0; i < childMenus.Length; i++)
        {
            if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu == childMenus[i])
            {
                showThisMenu = true;
            }
        }

        if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu == this || showThisMenu)
        {
            // Covers a share of the remaining distance each frame; at 60 fps that share is 16/60,
            // about 27 percent.
            this.transform.position = Vector3.Lerp(this.transform.position, onScreenPosition, Time.deltaTime * 16.0f);
        }
        else
        {
            this.transform.position = Vector3.Lerp(this.transform.position, offScreenPosition, Time.deltaTime * 16.0f);
        }
    }
}
