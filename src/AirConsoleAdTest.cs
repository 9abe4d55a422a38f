/*
 * Requests an AirConsole ad on Start; while it plays, music and effects are silenced and time is
 * frozen, and both are restored on completion. Handlers are added in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using NDream.AirConsole;

public class AirConsoleAdTest : MonoBehaviour
{

    /// <summary>
    /// -1 marks that no volume was saved, so AdComplete restores volumes only after AdShown stored
    /// them.
    /// </summary>
    float musicVolume = -1f;
    float soundFxVolume = -1f;

    void Awake()
    {
        AirConsole.instance.onAdShow += AdShown;
        AirConsole.instance.onAdComplete += AdComplete;


    }

    void Start()
    {
        Debug.Log("TRYING TO SHOW AD");
        AirConsole.instance.ShowAd();
    }


    void OnDestroy()
    {
        AirConsole.instance.onAdShow -= AdShown;
        AirConsole.instance.onAdComplete -= AdComplete;
    }


    public void AdShown()
    {
        // InputSurrogate has already paused the session; saving its zeroed volumes would keep the
        // sound off after the ad.
        if (Time.timeScale == 0f)
            return;
        musicVolume = VolumeManager.musicVolume;
        soundFxVolume = VolumeManager.effectsVolume;

        VolumeManager.musicVolume = 0f;
        VolumeManager.effectsVolume = 0f;

        Time.timeScale = 0f;
    }

    public void AdComplete(bool didShow)
    {
        // When the ad did not show, time scale and volumes are left as they are.
        if (didShow)
        {
            Time.timeScale = 1f;

            if (musicVolume != -1f)
            {
                VolumeManager.musicVolume = musicVolume;
                VolumeManager.effectsVolume = soundFxVolume;
            }
        }
    }
}
