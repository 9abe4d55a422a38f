using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the level-select previews: every ArenaDummy in arenas (the first is "Random"), grouped by
/// categoryName in the order the categories first appear.
/// </summary>
public class ArenaDummyManager : MonoBehaviour
{
	public List<GameObject> arenas = new List<GameObject>();
	public GameObject customLevelArenaDummy;
	public CustomArenaSpawner customArenaSpawner;
	public GameObject customArenaLight;

	[HideInInspector]
	public List<string> categoryNames = new List<string>();
	[HideInInspector]
	public Dictionary<string, List<GameObject>> categorizedArenas = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		foreach (GameObject arena in arenas)
		{
			string category = arena.GetComponent<ArenaDummy>().categoryName;
			if (!categorizedArenas.ContainsKey(category))
			{
				categoryNames.Add(category);
				categorizedArenas[category] = new List<GameObject>();
			}
			categorizedArenas[category].Add(arena);
		}
	}
}
