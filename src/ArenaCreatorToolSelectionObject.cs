/*
 * Holds a grid cell's four neighbour links, used for menu navigation.
 */
using UnityEngine;

public class ArenaCreatorToolSelectionObject : MonoBehaviour
{
	public ArenaCreatorToolSelectionObject elementAbove, elementBelow, elementLeft, elementRight;
}
