/*
 * Erases all saved PlayerPrefs when P is pressed while either Control key is held.
 */
using UnityEngine;

public class ResetPlayerPrefs : MonoBehaviour
{
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.P))
        {
            if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                PlayerPrefs.DeleteAll();
            }
        }
    }
}
