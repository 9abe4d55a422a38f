/*
 * When the scene starts, replaces any existing player list with an empty one. A null list stays
 * null.
 */
using UnityEngine;

public class ClearLoggedInPlayers : MonoBehaviour 
{
    private void Start()
    {
        if (PlayerSelectionManager_V2.players != null)
        {
            PlayerSelectionManager_V2.players = new System.Collections.Generic.List<PlayerData>();
        }
    }
}
