/*
 * Holds the shared brush tile that the tool cells set and the cursor copies.
 */
using UnityEngine;

public class BrushManager : MonoBehaviour
{
	public ArenaTile currentBrush;
}
