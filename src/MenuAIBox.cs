/*
 * Lets the player pick one team's AI count from zero to ten. Adding or removing clamps the count,
 * plays a click and lights the matching arrow for a tenth of a second, after which Update switches
 * it back to the dark material. Update also redraws the count each frame. While the global menu
 * navigation has this box selected, it pulses the text and shows the underline. The title is built
 * from the team's color label.
 */
using UnityEngine;

public class MenuAIBox : MonoBehaviour {
	public int numAIs;
	public TextMesh titleText;
	public TextMesh numAIsText;
	public GameObject upArrowObject;
	public GameObject downArrowObject;
	public GameObject underline;
	private float upArrowTimer;
	private float downArrowTimer;

	public Material darkArrowMaterial;
	public Material lightArrowMaterial;

	public AudioSource clickSound;

	public MenuTeam menuTeam;

	public TextMesh[] colorTextMeshes;

	/// <summary>
	/// Clamped at ten, so pressing again at the top still clicks and flashes but leaves the count
	/// unchanged.
	/// </summary>
	public void AddAI () {
		numAIs++;
		if (numAIs > 10)
			numAIs = 10;
		clickSound.Play();

		// Starts the flash; Update counts it down and restores the dark arrow when it reaches
		// zero.
		upArrowTimer = 0.1f;
		upArrowObject.GetComponent<Renderer>().material = lightArrowMaterial;
	}

	public void RemoveAI () {
		numAIs--;
		if (numAIs < 0)
			numAIs = 0;
		clickSound.Play();

		downArrowTimer = 0.1f;
		downArrowObject.GetComponent<Renderer>().material = lightArrowMaterial;
	}

	void Update () {
		numAIsText.text = numAIs.ToString();

		// The countdown runs only while positive, so the dark material is set once per flash
		// rather than every frame.
		if (upArrowTimer > 0f) {
			upArrowTimer -= Time.deltaTime;
			if (upArrowTimer <= 0f) {
				upArrowObject.GetComponent<Renderer>().material = darkArrowMaterial;
			}
		}

		if (downArrowTimer > 0f) {
			downArrowTimer -= Time.deltaTime;
			if (downArrowTimer <= 0f) {
				downArrowObject.GetComponent<Renderer>().material = darkArrowMaterial;
			}
		}


		if (MenuGlobals.menuManager.controllerNavigation.selectedField == gameObject.GetComponent<MenuControllerNavigationField>()) {
			// The sine of eight times the time, rescaled from -1..1 to 0..1, blends opaque light
			// grey with the same grey at one-third alpha, about 1.27 pulses per second.
			Color selectColor = Color.Lerp(MenuGlobals.menuManager.lightGreyColor, new Color(MenuGlobals.menuManager.lightGreyColor.r, MenuGlobals.menuManager.lightGreyColor.g, MenuGlobals.menuManager.lightGreyColor.b, 0.333f), Map.map(Mathf.Sin(Time.time * 8f), -1f, 1f, 0f, 1f));
			titleText.color = selectColor;
			numAIsText.color = selectColor;

			// The underline shows only while the box is selected.
			underline.SetActive(true);
		} else {
			titleText.color = MenuGlobals.menuManager.darkGreyColor;
			numAIsText.color = MenuGlobals.menuManager.darkGreyColor;
			underline.SetActive(false);
		}

		// The team's color enum is used as an index into colorTextMeshes, so that array needs an
		// entry for every color value.
		titleText.text = colorTextMeshes[(int)menuTeam.color].text + " A.I.s: ";
	}
}
