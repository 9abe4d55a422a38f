/*
 * While its element is selected, this steps music or effects volume by 0.1 from each controller's
 * horizontal stick or the A and D keys, and shows both arrows. Every frame it displays the chosen
 * volume on a 0 to 10 scale. AdjustVolume clamps the volume to 0..1, refreshes the menu sounds
 * when effects change, stores both volumes as strings, and resets the arrow on the side of the
 * change.
 */
using UnityEngine;

public class PauseMenuVolume : MonoBehaviour
{
    public enum VolumeType {MUSIC, EFFECTS}
    public VolumeType volumeType;
    public GameObject leftArrow;
    public GameObject rightArrow;
	public TextMesh value;

    void Update()
    {
        // The arrows are hidden every frame and shown again below only while this element is
        // selected.
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        if (GetComponent<PauseMenuElement>() == Globals.gameManager.pauseMenuManager.selectedElement)
        {
            // This loop reads controllers 1 to 8, as PauseMenu does, with the same 0.6 and 0.4
            // hysteresis band.
            for (int i = 1; i < MenuControllers.numControllers; i++)
            {
                // This uses the same hysteresis as PauseMenu's vertical stick but latches the
                // separate xAxis flag, so horizontal and vertical moves re-arm independently. Left
                // lowers the volume and right raises it.
                if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal)) > 0.6f)
                {
                    if (!MenuControllers.axisMotions[i].xAxis)
                    {
                        MenuControllers.axisMotions[i].xAxis = true;
                        if (InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal) < 0)
                        {
                            AdjustVolume(-0.1f);
                        }
                        else if (InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal) > 0)
                        {
                            AdjustVolume(0.1f); 
                        }
                    }
                }
                else if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i-1, ControlAxes.LeftHorizontal)) < 0.4f)
                {
                    MenuControllers.axisMotions[i].xAxis = false;
                }
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                AdjustVolume(-0.1f);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                AdjustVolume(0.1f);
            }
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }

        if (volumeType == VolumeType.EFFECTS)
        {
            // For example, 0.7 shows as 7. Rounding keeps the display whole even when repeated 0.1
            // steps drift slightly.
            value.text = Mathf.RoundToInt(VolumeManager.effectsVolume*10f).ToString();
        }
        else if (volumeType == VolumeType.MUSIC)
        {
            value.text = Mathf.RoundToInt(VolumeManager.musicVolume * 10f).ToString();
        }
    }

    /// <summary>
    /// A negative amount lowers the value, and any other amount, including zero, counts as a step
    /// to the right for the arrow reset.
    /// </summary>
    public void AdjustVolume(float amount)
    {
        if (volumeType == VolumeType.EFFECTS)
        {
            VolumeManager.effectsVolume += amount;
            // For example, 0.95 + 0.1 = 1.05, which is clamped to 1.
            VolumeManager.effectsVolume = Mathf.Clamp(VolumeManager.effectsVolume, 0, 1);
            Globals.gameManager.pauseMenuManager.UpdateEffectsVolume();
            Globals.gameManager.pauseMenuManager.nextMenuSound.Play();
        }
        else if (volumeType == VolumeType.MUSIC)
        {
            VolumeManager.musicVolume += amount;
            VolumeManager.musicVolume = Mathf.Clamp(VolumeManager.musicVolume, 0, 1);
        }
        // Both volumes are stored whichever one changed.
        DataManager.Instance.SetString("MusicVolume", VolumeManager.musicVolume.ToString());
        DataManager.Instance.SetString("EffectsVolume", VolumeManager.effectsVolume.ToString());

        if (amount < 0)
        {
            leftArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0;
        }
        else
        {
            rightArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0;
        }
    }
}
