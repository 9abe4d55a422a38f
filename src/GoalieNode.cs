/*
 * Hides the object's renderer when the scene starts, so it is not drawn.
 */
using UnityEngine;

public class GoalieNode : MonoBehaviour
{
    void Start()
    {
        GetComponent<Renderer>().enabled = false;
    }
}
