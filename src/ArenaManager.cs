/*
 * Cycles through the arenas on offer. currentArena is an index into the parallel arenaNames and
 * arenaScreenshots lists, which must be the same length. Each step wraps around, shows the
 * matching screenshot and copies the name into the static arenaName, which can be read without an
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaManager : MonoBehaviour
{
    public static string arenaName;
    public List<string> arenaNames;
    public List<Texture2D> arenaScreenshots;
    public GameObject screenshotViewer;
    public int currentArena;
    public static bool noSpikes;
    public TextMesh arenaNameText;
    public static ArenaManager instance;

    private void Start()
    {
        instance = this;
        RefreshScreenshot();
        ConfirmArena();
    }

    /// <summary>
    /// With three arenas, NextArena from 2 goes to 0, and PreviousArena from 0 goes to 2.
    /// </summary>
    public void NextArena()
    {
        currentArena++;
        if(currentArena >= arenaNames.Count)
        {
            currentArena = 0;
        }
        RefreshScreenshot();
        ConfirmArena();
    }

    public void PreviousArena()
    {
        currentArena--;
        if (currentArena < 0)
        {
            currentArena = arenaNames.Count-1;
        }
        RefreshScreenshot();
        ConfirmArena();
    }

    public void ConfirmArena()
    {
        arenaName = arenaNames[currentArena];
    }

    public void RefreshScreenshot()
    {
        screenshotViewer.GetComponent<Renderer>().material.mainTexture = arenaScreenshots[currentArena];
    }

    private void Update()
    {
    }
}
