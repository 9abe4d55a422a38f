/*
 * Builds the list of saved custom arenas for the load menu. PopulateList loads each stored
 * "CustomLevel" slot through saveLoad, spawns one prefab per arena stacked downward, and links the
 * entries into a wrap-around ring for up and down navigation. TrimToSize shortens titles to a
 * width budget using the manager's per-character width table. While the load menu is open, Update
 * keeps the menu's starting element on the focused entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaCreatorArenaList : MonoBehaviour {
	public GameObject listElementPrefab;
	public List<ArenaCreatorMenuElement> listElements;
	public ArenaCreatorArenaListElement currentElement;
	public GameObject noArenasMessage;
	[HideInInspector]
	public int arenaCount;
	
	[HideInInspector]
	public float listSpacing = 0.75f;

	public void PopulateList () {
		ClearList();
		listElements = new List<ArenaCreatorMenuElement> ();
		List<CustomArena> customArenas = new List<CustomArena>();
		// The count is parsed from a stored string, and slots 0 through numArenas inclusive are
		// probed. Missing keys are skipped, so gaps in the numbering leave no empty rows.
		int numArenas = int.Parse (DataManager.Instance.GetString("NumCustomLevels", "0"));
		for (int i = 0; i <= numArenas; i ++) {
			if (DataManager.Instance.HasKey ("CustomLevel" + i.ToString ())) {
				CustomArena arena = ArenaCreatorGlobal.arenaCreatorManager.saveLoad.LoadArena (i);
				customArenas.Add (arena);
			}
		}
		arenaCount = customArenas.Count;
		if (customArenas.Count > 0) {
			noArenasMessage.SetActive(false);
		}
		else {
			noArenasMessage.SetActive(true);
		}
		for (int i = 0; i < customArenas.Count; i ++) {
			GameObject listElement = (GameObject)Instantiate(listElementPrefab, this.transform.position, Quaternion.identity);
			listElement.transform.parent = this.transform;
			// Entries sit one spacing apart below the list origin; with spacing 0.75, the third
			// entry (i = 2) lands at y = -2.25.
			listElement.transform.localPosition = new Vector3(0f, -(i + 1)*listSpacing, 0f);
			float maxLength = 14f;
			listElement.GetComponent <ArenaCreatorMenuElement>().elementTitleText.text = TrimToSize(customArenas[i].arenaName, maxLength);
			// A trimmed title differs from the full name, which is how overlong names get the
			// "..." suffix.
			if (listElement.GetComponent <ArenaCreatorMenuElement>().elementTitleText.text != customArenas[i].arenaName) {
				listElement.GetComponent <ArenaCreatorMenuElement>().elementTitleText.text += "...";
			}
			listElement.GetComponent <ArenaCreatorArenaListElement>().arenaIndex = customArenas[i].arenaIndex;
			listElement.GetComponent <ArenaCreatorArenaListElement>().listIndex = i;
			listElements.Add (listElement.GetComponent <ArenaCreatorMenuElement>());
		}
		// The first entry's above link wraps to the last entry, and the last entry's below link
		// wraps to the first. With a single entry, both links point at itself.
		for (int i = 0; i < listElements.Count; i ++) {
			if (i == 0) {
				listElements[i].elementAbove = listElements[listElements.Count - 1];
			}
			else {
				listElements[i].elementAbove = listElements[i - 1];
			}

			if (i == listElements.Count - 1) {
				listElements[i].elementBelow = listElements[0];
			}
			else {
				listElements[i].elementBelow = listElements[i + 1];
			}
		}
		customArenas.Clear();
		if (listElements.Count > 0) {
			ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu.startingElement = listElements[0];
		}
	}

	public void ClearList () { 
		for (int i = 0; i < listElements.Count; i ++) {
			Destroy (listElements[i].gameObject);
		}
		listElements = new List<ArenaCreatorMenuElement> ();
	}

	/// <summary>
	/// Sums per-character widths from the dictionary, using 0.85 for characters it lacks, and
	/// returns the prefix before the character that pushes the total past maxSize. With only
	/// unlisted characters and a limit of 14, sixteen characters fit (13.6) and the seventeenth
	/// reaches 14.45, so 16 are kept.
	/// </summary>
	public string TrimToSize (string input, float maxSize) {
		float currentLength = 0f;
		string output = string.Empty;
		for (int i = 0; i < input.Length; i ++) {
			if (ArenaCreatorGlobal.arenaCreatorManager.textMeshWidth.widthDictionary.ContainsKey(input.Substring(i, 1))) {
				currentLength += ArenaCreatorGlobal.arenaCreatorManager.textMeshWidth.widthDictionary[input.Substring(i, 1)];
			}
			else {
				currentLength += .85f;
			}
			if (currentLength > maxSize) {
				return input.Substring(0, i);
			}
		}
		return input;
	}

	void Update () {
		if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu == ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu) {
			if (ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1] != null) {
				currentElement = ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements[ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentElements.Count - 1].GetComponent <ArenaCreatorArenaListElement>();
				ArenaCreatorGlobal.arenaCreatorManager.menuManager.loadMenu.startingElement = currentElement.GetComponent <ArenaCreatorMenuElement>();
			}
		}
	}
}
