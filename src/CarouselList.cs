using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class CarouselList : MonoBehaviour {
	
	private bool hasFocus = true; // Whether the list (carousel) is focused or not
	private float scrollDelay = 0.6f; // The delay before the list begins to auto-scroll
	
	public CarouselManager manager; // Reference to carousel manager
	private List<GameObject> buttons; // Current list of buttons (should be identical to the list it represents)
	public Transform layoutGroup; // Object containing grid layout and buttons (should be the content field of the scrollrect)
	public GameObject buttonPrefab; // Reference button to be instantiated for each state in the list
	
	private int selectedButtonIndex = 0; // Index of currently selected button
	private bool xAxisLocked; // Whether the horizontal axis has been touched
	private float scrollTimer; // Used to keep track of time before the list begins auto-scrolling
	public CarouselMethod methodType; // the method this list will call on the carousel manager
	
	private void Awake() {
		buttons = new List<GameObject>();
	}
	
	/// <summary>
	/// ChangeCategory's lambda reads selectedButtonIndex when clicked, not when it is registered,
	/// so it always sees the current selection.
	/// </summary>
	private void Start() {
		// adds the corresponding callback into its buttons onclick event to the appropriate method for the list.
		switch (methodType) {
			
		// change the create / edit mode (one-pager) 
		case CarouselMethod.ChangeMode: 
			GetComponent<Button>().onClick.AddListener(() =>  { manager.ChangeMode(); });
			break;
			
		// change brush category (floor, wall, ...)
		case CarouselMethod.ChangeCategory:
			GetComponent<Button>().onClick.AddListener(() => { manager.ChangeCategory(selectedButtonIndex); });
			break;
			
		// changes the create brush object (floor_basic, floor_3, ...)
		case CarouselMethod.ChangeBrush:
			GetComponent<Button>().onClick.AddListener(() => { manager.ChangeBrush(); });
			break;
			
		// changes the color of the create brush object (white, black, red, blue, ...)
		case CarouselMethod.ChangeColor:
			GetComponent<Button>().onClick.AddListener(() => { manager.ChangeColor(); });
			break;
		}
	}
	
	private void Update() {
		
		// if focused
		if (EventSystem.current.currentSelectedGameObject == gameObject && hasFocus) {
						
			// The stick must pass 0.6 to step and drop below 0.4 to reset. Between the two, a held
			// stick neither steps nor resets.
			if (Mathf.Abs(Input.GetAxis( "Horizontal_ALL")) > 0.6f) { // if the stick is pushed far enough

				if (!xAxisLocked) { 
					
					xAxisLocked = true;
					
					if (Input.GetAxis("Horizontal_ALL") < 0) {
						Cycle(Direction.Left);
					} else if (Input.GetAxis("Horizontal_ALL") > 0) {
						Cycle(Direction.Right);
					}
					
				}
				
				// scroll-delay logic
				
				scrollTimer += Time.deltaTime;
				
				// A hold steps once immediately, again after the delay, then every 0.1 s. For
				// example, over one second there is a step at 0 s, at about 0.6 s, and then
				// roughly every 0.1 s.
				if (scrollTimer > scrollDelay) {
					scrollDelay = 0.1f;
					scrollTimer = 0f;
					
					xAxisLocked = false;
				}
				
			} else if (Mathf.Abs(Input.GetAxis("Horizontal_ALL")) < 0.4f) {
				xAxisLocked = false;
				// Later holds wait 0.5 s before repeating, not the initial 0.6 s.
				scrollDelay = 0.5f;
				scrollTimer = 0f;
			}
		}
	}

	public void DePopulate() {
		
		// Iterating backwards keeps RemoveAt from shifting entries that have not been visited yet.
		for (int i = buttons.Count - 1; i >= 0; i--) {
			Destroy(buttons[i]);
			buttons.RemoveAt(i);
		}
		
	}
	
	public void Populate(List<GameObject> objList) {
		
		if (buttons.Count > 0) {
			DePopulate();
		}
		selectedButtonIndex = 0;
		
		for (int i = 0; i < objList.Count; i++) {
			
			// A null label keeps the prefab's text. Each entry must carry an ArenaObject to supply
			// its thumbnail.
			string text = null;
			Sprite thumbnail = objList[i].GetComponent<ArenaObject>().thumbnail;
			
			AddButton(text, thumbnail);
		}
	}
	
	public void Populate(List<ObjectCategory> objList) {
		
		for (int i = 0; i < objList.Count; i++) {
			
			string text = objList[i].ToString();
			Sprite thumbnail = null;
			
			AddButton(text, thumbnail);
		}
	}
	
	public void Populate(List<ColorSwatch> objList) {
		
		for (int i = 0; i < objList.Count; i++) {
			
			string text = objList[i].name;
			Sprite thumbnail = null;
			
			AddButton(text, thumbnail);
		}
	}
	
	public void Populate(List<string> objList) {
		
		for (int i = 0; i < objList.Count; i++) {
			
			string text = objList[i];
			Sprite thumbnail = null;
			
			AddButton(text, thumbnail);
		}
	}
	
	public void AddButton(string text, Sprite thumbnail) {
		
		GameObject newButton = Instantiate(buttonPrefab);
		// Passing false keeps the prefab's local layout values, so the layout group positions the
		// button instead of its world position.
		newButton.transform.SetParent(layoutGroup, false);
		
		if (text != null) {
			newButton.GetComponentInChildren<Text>().text = text;
		}
		
		if (thumbnail != null) {
			newButton.GetComponent<Image>().sprite = thumbnail;
		}
		
		buttons.Add(newButton);
	}
	
	public int GetSelectedIndex() {
		return this.selectedButtonIndex;
	}
	
	public bool GetFocus() {
		return hasFocus;
	}
	
	public void SetFocus(bool focused) {
		hasFocus = focused;
	}
	
	public void ToggleFocus() {
		hasFocus = !hasFocus;
	}
	
	// Moves the selection one step left or right (wrapping around) and applies it
	private void Cycle(Direction direction) {
		
		// The wrap needs at least one button. With none, stepping left from 0 gives -1.
		if (direction == Direction.Left) {
			selectedButtonIndex = (selectedButtonIndex == 0) ? (buttons.Count - 1) : selectedButtonIndex - 1;
		} else if (direction == Direction.Right) {
			selectedButtonIndex = (selectedButtonIndex == (buttons.Count - 1)) ? 0 : selectedButtonIndex + 1;
		}
		
		// Invoking onClick applies the new selection immediately, so scrolling the carousel
		// changes the brush or category live.
		GetComponent<Button>().onClick.Invoke();
		
		// simple method for autoscrolling
		layoutGroup.transform.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = 1f / (layoutGroup.transform.childCount - 1) * selectedButtonIndex;
		
	}
}
