/*
 * Fills each medal display slot from the same index of MedalManager.chosenMedals and hides slots
 * whose medal is null. chosenMedals needs at least as many entries as medalGraphics.
 */
using UnityEngine;

public class EndGameMedals : MonoBehaviour 
{
    public GameObject[] medalGraphics;

    private void Start()
    {
        for (int i = 0; i < medalGraphics.Length; ++i)
        {
            if (MedalManager.chosenMedals[i] == null)
            {
                medalGraphics[i].SetActive(false);
            }
            else
            {
                medalGraphics[i].GetComponent<MedalGraphic>().InitializeMedal(MedalManager.chosenMedals[i]);
            }
        }
    }
}
