/*
 * Drives the creator's menus from the shared input flags. currentMenu is the single open menu, and
 * currentElements works as a stack of highlighted elements, one entry per menu level. OpenMenu
 * pushes the new menu's starting element unless goingBackwards is set, and CloseMenu pops the top
 * entry. Going back is done as CloseMenu followed by OpenMenu with goingBackwards true, so the
 * menu below resumes at the element it had highlighted. Pressing A sends SelectElement to the
 * highlighted element's GameObject, whose handler scripts open, close or confirm menus through
 * these same two methods.
 */
using UnityEngine;
using System.Collections.Generic;


public class ArenaCreatorMenuManager : MonoBehaviour
{
    public ArenaCreatorMenu fileMenu;
    public ArenaCreatorMenu toolSelectionMenu;
    public ArenaCreatorMenu modifyMenu;
    public ArenaCreatorMenu loadMenu;
    public ArenaCreatorMenu saveMenu;
    public ArenaCreatorMenu fileOptionsMenu;
    public ArenaCreatorMenu confirmLoadMenu;
    public ArenaCreatorMenu confirmDeleteMenu;
    public ArenaCreatorMenu overwriteArenaMenu;
    public ArenaCreatorMenu newArenaMenu;
    public ArenaCreatorMenu quitMenu;
    public ArenaCreatorArenaList arenaList;

    public ArenaCreatorMenu currentMenu;
    public List<ArenaCreatorMenuElement> currentElements;
    public bool inputting;

    public void OpenMenu(ArenaCreatorMenu menu, bool goingBackwards = false)
    {
        if (inputting)
        {
            return;
        }
        // Set our current menu
        this.currentMenu = menu;

        //If we're not going backwards, we need to add a new current starting element
        if (!goingBackwards)
        {
            // The new entry becomes the top of the stack that up, down and A act on.
            currentElements.Add(menu.startingElement);
        }

        //Set the menu state to reflect the current menu we've chosen
        if (menu == fileMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.MAIN;
        }
        else if (menu == toolSelectionMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.BRUSH;
        }
        else if (menu == modifyMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.MODIFY;
        }
        else if (menu == loadMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.LOAD;
        }
        else if (menu == saveMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.SAVE;
        }
        else if (menu == fileOptionsMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.FILEOPTIONS;
        }
        else if (menu == confirmLoadMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.CONFIRMLOAD;
        }
        else if (menu == confirmDeleteMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.CONFIRMDELETE;
        }
        else if (menu == overwriteArenaMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.OVERWRITEARENA;
        }
        else if (menu == newArenaMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.NEWARENA;
        }
        else if (menu == quitMenu)
        {
            ArenaCreatorGlobal.arenaCreatorManager.currentMenuState = ArenaCreatorManager.MenuState.QUIT;
        }

    }

    public void CloseMenu()
    {
        if (inputting)
        {
            return;
        }
        //If we're closing a menu that's an arena list, we need to set the list back to an appropriate Y position
        if (currentMenu.arenaListObject != null)
        {
            // Returns the arena list to the fixed position that AlignMenuVertically gives list
            // index 0.
            currentMenu.arenaListObject.transform.localPosition = new Vector3(3.56f, 2.36f, 0.0f);
        }
        this.currentMenu = null;
        // Clearing the button flags keeps the press that closed this menu from acting again later
        // in the same Update; for example, after B reopens the file menu, the A check below sees
        // false. Up and down are not cleared.
        ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed = false;
        ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed = false;
        ArenaCreatorGlobal.arenaCreatorManager.inputs.startPressed = false;
        ArenaCreatorGlobal.arenaCreatorManager.inputs.selectPressed = false;
        ArenaCreatorGlobal.arenaCreatorManager.inputs.xPressed = false;
        ArenaCreatorGlobal.arenaCreatorManager.inputs.yPressed = false;
        if (currentElements.Count > 0)
        {
            currentElements.RemoveAt(currentElements.Count - 1);
        }
    }

    void Update()
    {
        if (inputting)
        {
            return;
        }
        //If there is no menu currently open, we may want to choose to open one
        if (currentMenu == null)
        {
            // With no menu open, Select opens tool selection and Start opens the file menu, but
            // only while the creator is in CURSOR or BRUSH state.
            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.selectPressed)
            {
                if (ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.BRUSH || ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.CURSOR)
                {
                    OpenMenu(toolSelectionMenu);
                }
            }
            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.startPressed)
            {
                if (ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.BRUSH || ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.CURSOR)
                {
                    OpenMenu(fileMenu);
                }
            }
        }
        else
        {
            //First, we're going to want to handle moving along the menu list
            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.upPressed)
            {
                // This branch runs only with a menu open, so the stack is expected to hold at
                // least one entry. A null top entry stops movement, and an element whose
                // elementAbove or elementBelow is null makes the top null.
                if (currentElements[currentElements.Count - 1] != null)
                {
                    currentElements[currentElements.Count - 1] = currentElements[currentElements.Count - 1].elementAbove;
                    // Repositions the arena list, if this menu has one, to the newly highlighted
                    // index.
                    AlignMenuVertically();
                }
            }
            else if (ArenaCreatorGlobal.arenaCreatorManager.inputs.downPressed)
            {
                if (currentElements[currentElements.Count - 1] != null)
                {
                    currentElements[currentElements.Count - 1] = currentElements[currentElements.Count - 1].elementBelow;
                    AlignMenuVertically();
                }
            }

            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.selectPressed || ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed)
            {

                // Select or B leaves tool selection and returns to no open menu.
                if (currentMenu == toolSelectionMenu)
                {
                    CloseMenu();
                }
            }

            // B or Start steps back one level: load to file menu, file options to load, the two
            // confirmations to file options, and save, new arena and quit to the file menu. Other
            // menus, such as overwriteArenaMenu, ignore these buttons here.
            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed || ArenaCreatorGlobal.arenaCreatorManager.inputs.startPressed)
            {
                if (currentMenu == fileMenu)
                {
                    CloseMenu();
                }
                else if (currentMenu == loadMenu)
                {
                    CloseMenu();
                    // No goingBackwards here: the file menu's entry was popped when the load menu
                    // opened, so a fresh starting element is pushed.
                    OpenMenu(fileMenu);
                }
                else if (currentMenu == fileOptionsMenu)
                {
                    CloseMenu();
                    OpenMenu(loadMenu, true);
                }
                else if (currentMenu == confirmLoadMenu || currentMenu == confirmDeleteMenu)
                {
                    CloseMenu();
                    OpenMenu(fileOptionsMenu, true);
                }
                else if (currentMenu == saveMenu || currentMenu == newArenaMenu || currentMenu == quitMenu)
                {
                    CloseMenu();
                    OpenMenu(fileMenu, true);
                }
            }

            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed)
            {
                // Tool selection and modify menus are not in this list, so A does not reach their
                // elements from here.
                if (currentMenu == fileMenu || currentMenu == loadMenu || currentMenu == fileOptionsMenu || currentMenu == saveMenu || currentMenu == confirmLoadMenu || currentMenu == confirmDeleteMenu || currentMenu == overwriteArenaMenu || currentMenu == newArenaMenu || currentMenu == quitMenu)
                {
                    // Elements without a SelectElement method ignore the message because of
                    // DontRequireReceiver.
                    currentElements[currentElements.Count - 1].SendMessage("SelectElement", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void AlignMenuVertically()
    {
        // Only menus with an arena list move, and the highlighted element must then carry an
        // ArenaCreatorArenaListElement to supply listIndex.
        if (currentMenu.arenaListObject != null)
        {
            //Find current arena list index
            int arenaListIndex = currentElements[currentElements.Count - 1].GetComponent<ArenaCreatorArenaListElement>().listIndex;
            //Determine a Y position based on the current index
            Vector3 currentPosition = currentMenu.arenaListObject.transform.localPosition;

            // Each index shifts the list up by one listSpacing from a base Y of 2.36. For index 3
            // and a spacing of 0.5 the new Y is 1.5 + 2.36 = 3.86; index 0 gives the same Y that
            // CloseMenu restores.
            Vector3 newPosition = new Vector3(currentPosition.x, (arenaListIndex * currentMenu.arenaListObject.listSpacing) + 2.36f, currentPosition.z);

            //Move the Y position to our new position

            currentMenu.arenaListObject.transform.localPosition = newPosition;
        }
    }



}
