/*
 * Hides its renderer at start and exposes an occupied flag it never changes itself.
 */
using UnityEngine;

public class RespawnPoint : MonoBehaviour
{
    public bool occupied;

    void Start()
    {
        GetComponent<Renderer>().enabled = false;
    }
}
