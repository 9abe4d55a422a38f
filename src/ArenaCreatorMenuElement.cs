using UnityEngine;

/// <summary>
/// elementAbove and elementBelow link the elements of a menu into the chain that up and down
/// navigation follows.
/// </summary>
public class ArenaCreatorMenuElement : MonoBehaviour
{
    public ArenaCreatorMenuElement elementAbove;
    public ArenaCreatorMenuElement elementBelow;
    public TextMesh elementTitleText;
    public Color selectedColor;
    public Color deselectedColor;
    public bool whiteHeader;
    public bool useUnderline = true;
    public float underlineWidth = 4.0f;

    void Update()
    {
        //First, determine whether or not the element is currently selected
        bool selected = false;
        for (int i = 0; i < ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count; i++)
        {
            if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[i] == this)
            {
                selected = true;
            }
        }

        //From this, we can figure out whether or not we should be the color we are, or the color that is deselected
        elementTitleText.color = (selected || whiteHeader) ? selectedColor : deselectedColor;
    }
}
