/*
 * Forces the arena's noSpikes flag off on every frame while this object is active.
 */
using UnityEngine;

public class SpikeToggle : MonoBehaviour
{
	void Update()
	{
		ArenaManager.noSpikes = false;
	}
}
