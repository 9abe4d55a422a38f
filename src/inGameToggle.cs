/*
 * Copies its inGame setting into Globals.inGame when the object wakes.
 */
using UnityEngine;

public class inGameToggle : MonoBehaviour
{
    public bool inGame;

    void Awake()
    {
        Globals.inGame = inGame;
    }
}
