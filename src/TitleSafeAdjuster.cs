/*
 * Edits the stored DisplayArea value (0 to 1, default 0.5) while its pause-menu or main-menu
 * element is selected, and applies it to the camera zoom. The arrows are hidden every frame and
 * shown again only by GetInput, so they appear only while the element is selected.
 */
using UnityEngine;

public class TitleSafeAdjuster : MonoBehaviour
{
	public TitleSafeAdjust	cameraToAdjust;
	
	public GameObject		leftArrow;
	public GameObject		rightArrow;

	public TextMesh			value;

	public static bool		receivedNewValue;
	
	void UpdateValue()
	{
		cameraToAdjust.UpdateZoom(float.Parse(DataManager.Instance.GetString("DisplayArea", "0.5")));
	}

	void Update()
	{
		// A set flag makes the next Update clear it and reapply the stored value.
		if (receivedNewValue)
		{
			receivedNewValue = false;
			UpdateValue();
		}
		
		leftArrow.SetActive(false);
		rightArrow.SetActive(false);
		
		if (GetComponent<PauseMenuElement>())
		{
			if (GetComponent<PauseMenuElement>() == Globals.gameManager.pauseMenuManager.selectedElement)
				GetInput();
		}
		else if (GetComponent<ListElement>())
		{
			if (GetComponent<ListElement>() == MenuGlobals.menuManager.menuNavigator.selectedElement)
				GetInput();
		}
			
		// The value is shown as a step from 0 to 10; for example, 0.7 shows 7.
		value.text = (Mathf.RoundToInt(float.Parse(DataManager.Instance.GetString("DisplayArea", "0.5")) * 10)).ToString();
	}
	
	public void AdjustZoom(float amount)
	{
		float change = amount;
		// The value is clamped to 0..1, so 0.95 plus 0.1 is stored as 1.
		amount = Mathf.Clamp(amount + float.Parse(DataManager.Instance.GetString("DisplayArea", "0.5")), 0, 1);
		DataManager.Instance.SetString("DisplayArea", amount.ToString());
		
		cameraToAdjust.UpdateZoom(amount);
		
		if (change < 0)
			leftArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0;
		else
			rightArrow.GetComponent<PlayerBox_ScrollArrow>().currentSize = 0;
	}
	
	void GetInput()
	{
		for (int i = 1; i < MenuControllers.numControllers; ++i)
		{
			// This uses the same 0.6/0.4 band as menu scrolling: each stick push gives one 0.1
			// step, and the stick must fall below 0.4 before the next.
			if (Mathf.Abs(Input.GetAxis("Joystick1X_P" + (i).ToString())) > 0.6f)
			{
				if (!MenuControllers.axisMotions[i].xAxis)
				{
					MenuControllers.axisMotions[i].xAxis = true;
					
					if (Input.GetAxis("Joystick1X_P" + (i).ToString()) < 0.00f)
						AdjustZoom(-0.1f);
					else if (Input.GetAxis("Joystick1X_P" + (i).ToString()) > 0.00f)
						AdjustZoom(0.1f);
				}
			}
			else if (Mathf.Abs(Input.GetAxis("Joystick1X_P" + (i).ToString())) < 0.4f)
			{
				MenuControllers.axisMotions[i].xAxis = false;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.A))
			AdjustZoom(-0.1f);
		if (Input.GetKeyDown(KeyCode.D))
			AdjustZoom(0.1f);
		
		leftArrow.SetActive(true);
		rightArrow.SetActive(true);
	}
}
