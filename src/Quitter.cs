/*
 * Quits the application when Escape is pressed; other code can also call QuitGame directly.
 */
using UnityEngine;

public class Quitter : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            QuitGame();
        }
    }
}
