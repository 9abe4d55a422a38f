using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ObjectManipulator : MonoBehaviour {

	private GameObject createBrush; // Create-mode brush object (coming from the library)
	private GameObject createBrushInstance; // The instance of the create-mode brush object
	
	public Transform cursor; // The cursor object
	public float snapIncrement; // The increment by which objects and the cursor snap by
	
	public ArenaSandbox sandbox; // Reference to sandbox
	public CarouselList brushSelect; // Reference to the brush carousel
	private List<Transform> selection; // The list of objects currently selected by the edit-mode cursor
	
	private bool hasFocus = false; // Whether this has focus or not (set to false through the menuManager)
	private bool editMode; // Whether the manipulator is in edit or create mode
	
	private bool xAxisLocked; // Whether the horizontal axis has been touched
	private bool yAxisLocked; // Whether the vertical axis has been touched
	
	private float xScrollTimer; // Used to measure the time the analog was held before autoscrolling
	private float xScrollDelay = 0.6f; // Time the analog is held before it autoscrolls
	
	private float yScrollTimer; // Used to measure the time the analog was held before autoscrolling
	private float yScrollDelay = 0.6f; // Time the analog is held before it autoscrolls
	
	/// <summary>
	/// The stick handling repeats CarouselList's rules: step at 0.6, reset below 0.4, then 0.6 s,
	/// 0.1 s and 0.5 s repeat timings.
	/// </summary>
	private void Update() {
		
		if (!hasFocus) {
			return;
		}
		
		if (Mathf.Abs(Input.GetAxis("Horizontal_ALL")) > 0.6f) {
			
			if (!xAxisLocked) {
				
				xAxisLocked = true;
				
				if (Input.GetAxis("Horizontal_ALL") < 0) {
					MoveSelection(Direction.Left);
				} else if (Input.GetAxis("Horizontal_ALL") > 0) {
					MoveSelection(Direction.Right);
				}
			}
			
			xScrollTimer += Time.deltaTime;
			
			if (xScrollTimer > xScrollDelay) {
				xScrollDelay = 0.1f;
				xScrollTimer = 0f;
				
				xAxisLocked = false;
			}
			
		} else if (Mathf.Abs(Input.GetAxis("Horizontal_ALL")) < 0.4f) {
			xAxisLocked = false;
			xScrollDelay = 0.5f;
			xScrollTimer = 0f;
		}
		
		if (Mathf.Abs(Input.GetAxis("Vertical_ALL")) > 0.6f) {
			
			if (!yAxisLocked) {
				
				yAxisLocked = true;
				
				if (Input.GetAxis("Vertical_ALL") < 0) {
					MoveSelection(Direction.Down);
				} else if (Input.GetAxis("Vertical_ALL") > 0) {
					MoveSelection(Direction.Up);
				}
			}
			
			yScrollTimer += Time.deltaTime;
			
			if (yScrollTimer > yScrollDelay) {
				yScrollDelay = 0.1f;
				yScrollTimer = 0f;
				
				yAxisLocked = false;
			}
			
		} else if (Mathf.Abs(Input.GetAxis("Vertical_ALL")) < 0.4f) {
			yAxisLocked = false;
			yScrollDelay = 0.5f;
			yScrollTimer = 0f;
		}
		
		if (Input.GetButtonDown("Y_ALL")) {
			RotateSelection();
		}
		
		if (Input.GetButtonDown("X_ALL")) {
			// Deleting is only possible in create mode and targets the cell under the cursor.
			if (!editMode) sandbox.DeleteSearch(new Vector2(cursor.position.x, cursor.position.y));
		}
		
		if (Input.GetButtonDown("Submit")) {
			if (editMode) {
				ClearSelection();
			} else {
				// Places a copy of the brush prefab at the preview's current position and
				// rotation.
				sandbox.AddObject(createBrush, createBrushInstance);
			}
		}
		
		if (Input.GetButtonDown("Cancel")) {
			ToggleMode();
		}
		
	}
	
	public void UpdateBrush(GameObject brush) {
		
		Destroy(createBrushInstance);
			
		createBrush = brush; // 'create mode' tile
		// The preview sits at z 0 under the cursor and is tinted half-transparent white.
		createBrushInstance = Instantiate(brush, new Vector3(cursor.transform.position.x, cursor.transform.position.y, 0f), Quaternion.identity) as GameObject;
		createBrushInstance.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.5f);
			
		// ClearSelection also creates the list. selection is null until it first runs, so it must
		// come before the Add.
		ClearSelection();
		selection.Add(createBrushInstance.transform);
	}
	
	public void ClearSelection() {
		selection = new List<Transform>();
	}
	
	public void ToggleMode() {
		editMode = !editMode;
		ClearSelection();

		if (editMode)
		{
			// Edit mode leaves the selection empty, so only the cursor moves.
			Destroy(createBrushInstance);
		} else
		{
			createBrushInstance = Instantiate(createBrush, new Vector3(cursor.transform.position.x, cursor.transform.position.y, 0f), Quaternion.identity) as GameObject;
			createBrushInstance.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.5f);
			selection.Add(createBrushInstance.transform);
		}
	}
	
	public bool InEditMode() {
		return editMode;
	}
	
	public void GainFocus() {
		// Turns off UI navigation so stick input stops driving menu selection.
		EventSystem.current.sendNavigationEvents = false;
		// Focus arrives 0.5 s later. SetFocus flips the flag rather than setting it, so the call
		// assumes focus is still false when it fires.
		Invoke("SetFocus", 0.5f);
	}
	
	private void SetFocus() {
		hasFocus = !hasFocus;
	}
	
	public void LoseFocus() {
		EventSystem.current.sendNavigationEvents = true;
		hasFocus = false;
		brushSelect.ToggleFocus();

	}
	
	private void MoveSelection(Direction direction) { // moves both the cursor and each object in the sandbox selection
		
		float offsetX = 0f;
		float offsetY = 0f;
		
		switch (direction) {
			
		case Direction.Up:
			offsetY = snapIncrement;
			break;
			
		case Direction.Down:
			offsetY = snapIncrement * -1f;
			break;
			
		case Direction.Left:
			offsetX = snapIncrement * -1f;
			break;
			
		case Direction.Right:
			offsetX = snapIncrement;
			break;
		}
		
		// The cursor always moves, even with an empty selection. For example, with snapIncrement
		// 1, Right takes (2,3) to (3,3).
		cursor.position = new Vector3(cursor.position.x + offsetX, cursor.position.y + offsetY, cursor.position.z);
		
		if (selection.Count < 1) return;
		
		for (int i = 0; i < selection.Count; i++) {
			
			// Only transforms move. AddObject reads the preview's transform, not its stored
			// position.
			selection[i].position = new Vector3(selection[i].position.x + offsetX, selection[i].position.y + offsetY, selection[i].position.z);
			
		}
	}
	
	private void RotateSelection() { // rotates each object in the sandbox selection
		
		if (selection.Count < 1) return;
		
		for (int i = 0; i < selection.Count; i++) {
			
			selection[i].rotation = Quaternion.Euler(new Vector3(0f, 0f, selection[i].eulerAngles.z + 90));
			// ArenaObjectData is a class, so data aliases the component's properties and the edits
			// below apply to it.
			ArenaObjectData data = selection[i].GetComponent<ArenaObject>().properties;
			data.rotation = new Vector3();
			
			// rotates occupied space (used for sandbox collision detection)
			for (int j = 0; j < data.occupiedSpace.Length; j++) {
				
				float prevX = data.occupiedSpace[j].x;
				float prevY = data.occupiedSpace[j].y;
				
				// With cos 90° near 0 and sin 90° = 1 this maps (x,y) to (-y,x), the same
				// counter-clockwise turn as the visual, e.g. (1,0) becomes (0,1). Rounding removes
				// the float error in cos 90°.
				data.occupiedSpace[j].x = Mathf.RoundToInt( (prevX * Mathf.Cos(90f * Mathf.Deg2Rad)) - (prevY * Mathf.Sin(90f * Mathf.Deg2Rad)) );
				data.occupiedSpace[j].y = Mathf.RoundToInt( (prevX * Mathf.Sin(90f * Mathf.Deg2Rad)) + (prevY * Mathf.Cos(90f * Mathf.Deg2Rad)) );
			}
		}
	}
}
