/*
 * The category, colour and prefab lists that the carousels show and the brushes come from.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectLibrary : MonoBehaviour {
	
	public List<ObjectCategory> categories;
	public List<ColorSwatch> swatches;
	public List<GameObject> floors;
	public List<GameObject> walls;
	public List<GameObject> goals;
	public List<GameObject> obstacles;
	
}
