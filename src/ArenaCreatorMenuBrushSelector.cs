using UnityEngine;

/// <summary>
/// Cycles through a list of brushes with left and right while this element is the selected one, and
/// writes the choice into the current brush.
/// </summary>
public class ArenaCreatorMenuBrushSelector : MonoBehaviour
{
    public TextMesh listItemNameText;
    public GameObject listItemIconObject;
    public int currentListItem;
    public string[] listItemNames;
    public Texture2D[] listItemIcons;
    public ArenaTile.TileType[] tileTypes;
    public ArenaTile.TileColor[] tileColors;


    void Update()
    {
        //Determine whether or not the brush selector is selected
        bool elementSelected = false;
        // Any entry in the element stack counts, not just the top one, so the selector stays
        // highlighted while a deeper menu is open.
        for (int i = 0; i < ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count; i++)
        {
            if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[i] == this.GetComponent<ArenaCreatorMenuElement>())
            {
                elementSelected = true;
            }
        }

        //Set the color of the text based on whether it's selected
        listItemNameText.color = elementSelected ? this.GetComponent<ArenaCreatorMenuElement>().selectedColor : this.GetComponent<ArenaCreatorMenuElement>().deselectedColor;

        //Set the text to reflect the current list item
        listItemNameText.text = listItemNames[currentListItem];

        //Set the texture to reflect the current list item
        listItemIconObject.GetComponent<Renderer>().material.mainTexture = listItemIcons[currentListItem];
        
        if (elementSelected)
        {
            if (ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed)
            {
                //If we pressed left, we want to decrement the current list item
                currentListItem--;
                if (currentListItem < 0)
                {
                    //If we had selected the first list item, wrap back around to the last list item
                    currentListItem = listItemNames.Length - 1;
                }
            }
            else if (ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed)
            {
                //If we pressed right, we want to increment the current list item
                currentListItem++;
                if (currentListItem >= listItemNames.Length)
                {
                    //If we had selected the last list item, wrap back around to the first list item
                    currentListItem = 0;
                }
            }

            // Empty tileTypes or tileColors arrays leave that part of the brush untouched, so a
            // selector can set only the type or only the color.
            if (tileTypes.Length > 0)
            {
                // tileTypes and tileColors are indexed by the same position as listItemNames, so
                // each must be empty or at least as long as the names list.
                ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type = tileTypes[currentListItem];

            }

            if (tileColors.Length > 0)
            {
                ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.color = tileColors[currentListItem];
            }
        }
    }
}
