/*
 * Describes one menu item: its highlight object, its neighbours in four directions, and the method
 * names that MenuControllerNavigation sends when an input fires while this item is selected.
 */
using UnityEngine;

public class MenuControllerNavigationField : MonoBehaviour {
	public GameObject selectionBox;

	public MenuControllerNavigationField connectedLeft;
	public MenuControllerNavigationField connectedRight;
	public MenuControllerNavigationField connectedUp;
	public MenuControllerNavigationField connectedDown;

	/// <summary>
	/// An empty name makes that input do nothing; a direction name starting with "Select" moves the
	/// selection instead of messaging this object.
	/// </summary>
	public string button_a;
	public string button_b;
	public string button_x;
	public string button_y;
	public string button_l1;
	public string button_r1;
	public string axis1_left;
	public string axis1_right;
	public string axis1_up;
	public string axis1_down;
}
