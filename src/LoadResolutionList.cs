/*
 * Builds one text row per supported screen resolution under this transform and keeps the selected
 * row scrolled into view. Awake zeroes the parent scroller and calls ListResolutions.
 * ListResolutions instantiates the rows, links them into a wrapping up/down ring reached from
 * defaultResolutionElement, and marks the row matching the current screen size as the menu's
 * default. Update then moves the parent by the selected row's listNum times the spacing chosen
 * while building.
 */
using UnityEngine;

public class LoadResolutionList : MonoBehaviour
{
	public GameObject resolutionPrefab;
	public MenuNavigator menuNavigator;

	public ListElement defaultResolutionElement;

	ListElement previousElement;
	ListElement firstElement;
	// Row spacing set by ListResolutions; Update scrolls by the same amount.
	float spacing = 0.666f;

	/// <summary>
	/// Scrolls the list so the selected row stays in view, at the rows' own spacing, only while
	/// this list's menu is the selected one.
	/// </summary>
	void Update()
	{
		if(menuNavigator.selectedMenu == transform.parent.parent.gameObject.GetComponent<MenuList>())
		{
			// The Lerp factor is deltaTime*30, so at 60 fps it covers half the remaining gap each
			// frame; below 30 fps t exceeds 1, Vector3.Lerp clamps it, and the list snaps. Row 3
			// at spacing 0.666 targets y 1.998, which cancels its placement at -3*0.666.
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, new Vector3(0, menuNavigator.selectedElement.listNum * spacing, 0), Time.deltaTime * 30);
		}
	}

	void Awake()
	{
		transform.parent.localPosition = Vector3.zero;
		ListResolutions();
	}

	public void ListResolutions()
	{
		for(int i = 0; i < Screen.resolutions.Length; i++)
		{
			float aspectRatio = (float)Screen.width / (float)Screen.height;

			// Spacing, x offset and scale come from the current aspect ratio through Map.map. Rows
			// sit at -(i*spacing), so the placement here and the scroll target in Update step by
			// the same amount.
			spacing = Map.map(aspectRatio, 1.77777f, 1, 0.666f, 0.47f);
			float xPos = Map.map(aspectRatio, 1.77777f, 1, -3, -2);
			GameObject resolutionRow = Instantiate(resolutionPrefab, transform.position + new Vector3(xPos, -(i * spacing), 0), Quaternion.identity) as GameObject;
			resolutionRow.GetComponent<TextMesh>().text = Screen.resolutions[i].width.ToString() + "x" + Screen.resolutions[i].height.ToString();
			resolutionRow.transform.parent = transform;
			resolutionRow.GetComponent<ListElement>().listNum = i;
			resolutionRow.GetComponent<ListElement>().connectedMenu = null;
			resolutionRow.GetComponent<ResolutionListElement>().resolutionIndex = i;

			float localScale = Map.map(aspectRatio, 1.77777f, 1, 0.1f, 0.1f);
			resolutionRow.transform.localScale = Vector3.one * localScale;

			if(i == 0)
			{
				firstElement = resolutionRow.GetComponent<ListElement>();
				defaultResolutionElement.connectedDown = firstElement;
				// Going down from the default entry leads to row 0, and the navigator moves down
				// once as soon as that link exists.
				MenuGlobals.menuManager.menuNavigator.MoveDownList();
				resolutionRow.GetComponent<ListElement>().connectedUp = firstElement;
				firstElement.connectedDown = resolutionRow.GetComponent<ListElement>();
			}
			else
			{
				
				resolutionRow.GetComponent<ListElement>().connectedUp = previousElement;
				previousElement.connectedDown = resolutionRow.GetComponent<ListElement>();
				
			}
			// Each pass closes the ring: the newest row links down to the first, and the first
			// links up to it. With three rows, after row 2 the links are 0 up→2 and 2 down→0.
			resolutionRow.GetComponent<ListElement>().connectedDown = firstElement;
			firstElement.connectedUp = resolutionRow.GetComponent<ListElement>();

			previousElement = resolutionRow.GetComponent<ListElement>();

			if(Screen.width == Screen.resolutions[i].width && Screen.height == Screen.resolutions[i].height)
			{
				// If several rows match the screen size, the last one stays the default.
				transform.parent.parent.GetComponent<MenuList>().defaultElement = resolutionRow.GetComponent<ListElement>();
			}
		}

	}
}
