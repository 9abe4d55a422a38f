/*
 * Lets a menu row change either the music or the effects volume, which live in VolumeManager's
 * static fields and are saved as strings through DataManager. While this row is selected, Update
 * shows the arrows and reads stick and A/D input, stepping the volume by 0.1 through AdjustVolume.
 * Every frame it shows the volume on the label as a whole number from 0 to 10.
 */
using UnityEngine;

public class VolumeAdjuster : MonoBehaviour
{
	public enum VolumeType
	{
		MUSIC,
		EFFECTS,
	}
	
	/// <summary>
	/// Chooses which VolumeManager field this row reads, steps and shows.
	/// </summary>
	public VolumeType volumeType;
	
	public GameObject leftArrow;
	public GameObject rightArrow;
	
	public TextMesh value;
	
	public void RefreshVolumes()
	{
		if (volumeType == VolumeType.EFFECTS)
		{
			// float.Parse throws if the stored text is not a number; a missing key gives "1",
			// which is full volume.
			VolumeManager.effectsVolume = float.Parse(DataManager.Instance.GetString("EffectsVolume", "1"));
		}
		if (volumeType == VolumeType.MUSIC)
		{
			VolumeManager.musicVolume = float.Parse(DataManager.Instance.GetString("MusicVolume", "1"));
		}
	}
	
	void Update ()
	{
		leftArrow.SetActive(false);
		rightArrow.SetActive(false);
		if (GetComponent<ListElement>() == MenuGlobals.menuManager.menuNavigator.selectedElement)
		{
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
			for (int i = 1; i < MenuControllers.numControllers; i++)
			{
				// Past 0.6 the stick steps once and sets the latch. The latch clears only below
				// 0.4, so holding the stick gives one step.
				if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal)) > 0.6f)
				{
					if (!MenuControllers.axisMotions[i].xAxis)
					{
						MenuControllers.axisMotions[i].xAxis = true;
						
						if (InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal) < 0)
						{
							AdjustVolume(-0.1f);
						}
						else if (InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal) > 0)
						{
							AdjustVolume(0.1f);
						}
					}
				}
				else if (Mathf.Abs(InputSurrogate.Instance.GetAxis(i - 1, ControlAxes.LeftHorizontal)) < 0.4f)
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
		}
		
		if (volumeType == VolumeType.EFFECTS)
		{
			// For example, 0.7 times 10 rounds to 7.
			value.text = Mathf.RoundToInt(VolumeManager.effectsVolume * 10f).ToString();
		}
		if (volumeType == VolumeType.MUSIC)
		{
			value.text = Mathf.RoundToInt(VolumeManager.musicVolume * 10f).ToString();
		}
	}
	
	public void AdjustVolume(float amount)
	{
		if (volumeType == VolumeType.EFFECTS)
		{
			VolumeManager.effectsVolume += amount;
			MenuGlobals.menuManager.menuNavigator.nextMenuSound.Play();
		}
		if (volumeType == VolumeType.MUSIC)
		{
			VolumeManager.musicVolume += amount;
		}
		
		// Both values are clamped and saved whichever one changed; for example, 0.95 + 0.1 = 1.05
		// clamps to 1.
		VolumeManager.effectsVolume = Mathf.Clamp(VolumeManager.effectsVolume, 0f, 1f);
		VolumeManager.musicVolume = Mathf.Clamp(VolumeManager.musicVolume, 0f, 1f);
		DataManager.Instance.SetString("MusicVolume", VolumeManager.musicVolume.ToString());
		DataManager.Instance.SetString("EffectsVolume", VolumeManager.effectsVolume.ToString());
	}
	
	bool ActiveElement ()
	{
		if (GetComponent<ListElement>())
		{
			// If a ListElement is present, the pause-menu check never runs, even when this element
			// is not selected.
			if (GetComponent<ListElement>() == MenuGlobals.menuManager.menuNavigator.selectedElement)
			{
				return true;
			}
		}
		else if (GetComponent<PauseMenuElement>() && GetComponent<PauseMenuElement>() == Globals.gameManager.pauseMenuManager.selectedElement)
		{
			return true;
		}
		
		return false;
	}
}
