/*
 * Moves the cursor over the current arena's tile grid each frame from the shared inputs, and edits
 * that grid, calling RebuildMesh after every change. Nothing happens while any menu is open.
 * xPos/yPos is the anchor cell. In the box states only xBoxPos/yBoxPos moves, as the opposite
 * corner, and the rectangle between the two is filled with brush copies or cleared. Grid indices
 * become world coordinates by subtracting maxSize/2. Every box exit returns to BRUSH with the
 * anchor moved onto the corner.
 */
using UnityEngine;

/// <summary>
/// Drives the editing cursor through four states: CURSOR moves only, BRUSH places single tiles,
/// BRUSHBOX fills a rectangle and DELETEBOX clears one.
/// </summary>
public class ArenaCursorControl : MonoBehaviour
{
	public GameObject cursorObject;
	public TextMesh coordinateText;
	public Color cursorColor;
	public Color boxPlacementColor;
	public Color deleteColor;
	public Color boxSelectColor;
	/// <summary>
	/// Anchor cell as tileArray indices, kept within tileBorder..maxSize - tileBorder.
	/// </summary>
	public int xPos, yPos;
	/// <summary>
	/// Opposite box corner; outside the box states it is copied from the anchor every frame.
	/// </summary>
	public int xBoxPos, yBoxPos;
	/// <summary>
	/// Cells kept out of reach at each edge; with maxSize 100 the cursor covers indices 5 to 95, so
	/// tileArray must be at least maxSize - tileBorder + 1 wide.
	/// </summary>
	int tileBorder = 5;
	/// <summary>
	/// World z at which the cursor is drawn.
	/// </summary>
	float cursorHeight = 0.45f;

	/// <summary>
	/// Centres the anchor and corner on currentArena, which must already be set; a 64-wide array
	/// gives cell (32, 32).
	/// </summary>
	public void Initialize ()
	{
		xPos = ArenaCreatorManager.currentArena.tileArray.GetLength(0) / 2;
		yPos = ArenaCreatorManager.currentArena.tileArray.GetLength(1) / 2;

		xBoxPos = xPos;
		yBoxPos = yPos;
	}

    void Update ()
    {
		// Any open menu pauses the cursor, so the menu's direction presses do not move it too.
		if(ArenaCreatorGlobal.arenaCreatorManager.menuManager.currentMenu != null)
			return;

		if(ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.CURSOR)
		{
			// Directions are tested separately, so up plus right in one frame moves diagonally and
			// up plus down cancel out.
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.upPressed)
			{
				yPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.downPressed)
			{
				yPos --;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed)
			{
				xPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed)
			{
				xPos --;
			}

			// Clamping after the move means holding a direction at the border leaves the cursor on
			// the last allowed cell.
			xPos = Mathf.Clamp (xPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);
			yPos = Mathf.Clamp (yPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);

			// Keeping the corner on the anchor makes any later box start as a single cell.
			xBoxPos = xPos;
			yBoxPos = yPos;

			// Eases toward the cell's world point at a rate of deltaTime times 25; with maxSize
			// 100, cell (55, 40) is at (5, -10).
			cursorObject.transform.position = Vector3.Lerp (cursorObject.transform.position, new Vector3(xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight), Time.deltaTime * 25);
			// Plain cursor movement resets the brush to face RIGHT.
			ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.direction = ArenaTile.Direction.RIGHT;

			cursorObject.transform.localScale = Vector3.one;
			cursorObject.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
			cursorObject.GetComponent<Renderer>().material.SetColor("_TintColor", cursorColor);

			// The camera target follows the eased cursor, not the exact cell.
			ArenaCreatorGlobal.arenaCreatorManager.cameraControl.camTarget.transform.position = cursorObject.transform.position;

			// Shows centred coordinates, the same offsets used for the world position.
			coordinateText.text = "(" + (xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ", " + (yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ")";
		}
		else if(ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.BRUSH)
		{
			//INPUTS

			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.upPressed)
			{
				yPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.downPressed)
			{
				yPos --;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed)
			{
				xPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed)
			{
				xPos --;
			}

			yPos = Mathf.Clamp (yPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);
			xPos = Mathf.Clamp (xPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);

			xBoxPos = xPos;
			yBoxPos = yPos;
			// This is the same easing as in the CURSOR state, so switching states does not make
			// the cursor jump.
			cursorObject.transform.position = Vector3.Lerp (cursorObject.transform.position, new Vector3(xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight), Time.deltaTime * 25);

			//PLACE TILES AND ROTATE
			if(ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type != ArenaTile.TileType.ANGLEGROUND &&
				ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type != ArenaTile.TileType.ANGLEWALL &&
				ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type != ArenaTile.TileType.ANGLEWALLANDGROUND)
			{
				// Non-angled types always face RIGHT, so a rotation set on an angled type is
				// dropped after a switch.
				ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.direction = ArenaTile.Direction.RIGHT;
			}
			else
			{
				if(ArenaCreatorGlobal.arenaCreatorManager.inputs.yPressed)
				{
					// Y steps the direction back one place in the order RIGHT, UP, LEFT, DOWN,
					// wrapping at zero: UP (1) becomes RIGHT (0), and RIGHT (0) becomes DOWN (3).
					int d = (int)ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.direction;
					d -= 1;
					if(d < 0)
						d = 3;
					ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.direction = (ArenaTile.Direction)d;
				}
			}

			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed)
			{
				// Ground, wall and both goal types are painted as rectangles, so A only opens a
				// box anchored on this cell. Every other type is written to this single cell at
				// once.
				if(ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type == ArenaTile.TileType.GROUND
					|| ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type == ArenaTile.TileType.WALL
					|| ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type == ArenaTile.TileType.GOAL1
					|| ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.type == ArenaTile.TileType.GOAL2)
				{
					ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState = ArenaCreatorManager.CreatorState.BRUSHBOX;
				}
				else 
				{
					// Duplicate stores a separate tile, so later changes to the brush leave placed
					// tiles alone.
					ArenaCreatorManager.currentArena.tileArray[xPos, yPos] = ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.Duplicate();
					ArenaCreatorGlobal.arenaCreatorManager.RebuildMesh();
				}
			}

			//ERASE TILE
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed)
			{
				// B opens a delete box anchored on the current cell.
				ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState = ArenaCreatorManager.CreatorState.DELETEBOX;
			}

			//SET CURSOR APPEARANCE
			cursorObject.transform.localScale = Vector3.one;
			// Scale and texture tiling are reset to one cell, undoing any box sizing.
			cursorObject.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
			cursorObject.GetComponent<Renderer>().material.SetColor("_TintColor", cursorColor);

			//STATIC CAMERA CONTROL
			ArenaCreatorGlobal.arenaCreatorManager.cameraControl.camTarget.transform.position = cursorObject.transform.position;

			//TEXT
			coordinateText.text = "(" + (xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ", " + (yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ")";
		}
		else if(ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.BRUSHBOX)
		{
			//INPUTS

			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.upPressed)
			{
				// Only the corner moves here; the anchor stays where the box was opened.
				yBoxPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.downPressed)
			{
				yBoxPos --;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed)
			{
				xBoxPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed)
			{
				xBoxPos --;
			}

			// The corner has the same border limits as the anchor, so the whole box stays inside
			// the grid.
			xBoxPos = Mathf.Clamp (xBoxPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);
			yBoxPos = Mathf.Clamp (yBoxPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);

			// Orders the corners on each axis so start holds the minimum and end the maximum. For
			// example, anchor (20, 30) and corner (17, 34) give start (17, 30) and end (20, 34).
			Vector2 startPosition = new Vector2(xPos, yPos);
			Vector2 endPosition = new Vector2(xBoxPos, yBoxPos);

			if(xBoxPos < xPos)
			{
				startPosition.x = xBoxPos;
				endPosition.x = xPos;
			}
			if(yBoxPos < yPos)
			{
				startPosition.y = yBoxPos;
				endPosition.y = yPos;
			}

			// Spans are one less than the cell counts: the example above gives 3 and 4, so 4 by 5
			// cells.
			float xSize = endPosition.x - startPosition.x;
			float ySize = endPosition.y - startPosition.y;

			// Centres the cursor between the corners.
			cursorObject.transform.position = Vector3.Lerp (cursorObject.transform.position, new Vector3(((startPosition.x + endPosition.x)/2) - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, ((startPosition.y + endPosition.y)/2) - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight), Time.deltaTime * 25);
			// Scales the cursor to the cell count, so a single-cell box has scale 1.
			cursorObject.transform.localScale = Vector3.Lerp (cursorObject.transform.localScale, new Vector3(xSize + 1, ySize + 1, 1), Time.deltaTime * 25);
			// Tiles the texture once per cell, so the grid pattern keeps its size as the box
			// grows.
			cursorObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(xSize + 1, ySize + 1);

			//FILL ALL TILES
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed)
			{
				// A fills the box and returns to BRUSH in the same frame.
				ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState = ArenaCreatorManager.CreatorState.BRUSH;

				// The 0.1 added before truncating keeps a float a little below a whole number from
				// dropping a cell. The bounds are inclusive, so a zero-span box still fills one
				// cell.
				for(int i = (int)(startPosition.x + 0.1f); i <= (int)(endPosition.x + 0.1f); i ++)
				{
					for(int j = (int)(startPosition.y + 0.1f); j <= (int)(endPosition.y + 0.1f); j ++)
					{
						// Each cell gets its own copy of the brush.
						ArenaCreatorManager.currentArena.tileArray[i, j] = ArenaCreatorGlobal.arenaCreatorManager.brushManager.currentBrush.Duplicate();
					}
				}
				// The mesh is rebuilt once after the whole box is filled, not once per cell.
				ArenaCreatorGlobal.arenaCreatorManager.RebuildMesh();

				// The anchor jumps to the moved corner. The cursor snaps there at unit scale
				// instead of easing, so the next box starts from that corner.
				xPos = xBoxPos;
				yPos = yBoxPos;

				cursorObject.transform.position = new Vector3(xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight);
				cursorObject.transform.localScale = Vector3.one;
				cursorObject.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
			}

			//BACK
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed)
			{
				// B leaves without painting, but still moves the anchor onto the corner.
				ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState = ArenaCreatorManager.CreatorState.BRUSH;

				xPos = xBoxPos;
				yPos = yBoxPos;

				cursorObject.transform.position = new Vector3(xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight);
				cursorObject.transform.localScale = Vector3.one;
				cursorObject.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
			}

			//SET CURSOR APPEARANCE
			cursorObject.GetComponent<Renderer>().material.SetColor("_TintColor", boxPlacementColor);

			//STATIC CAMERA CONTROL
			ArenaCreatorGlobal.arenaCreatorManager.cameraControl.camTarget.transform.position = Vector3.Lerp (ArenaCreatorGlobal.arenaCreatorManager.cameraControl.camTarget.transform.position, new Vector3(xBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight), Time.deltaTime * 25);

			//TEXT
			coordinateText.text = "(" + (xBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ", " + (yBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ")";
		}
		else if(ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState == ArenaCreatorManager.CreatorState.DELETEBOX)
		{
			//INPUTS

			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.upPressed)
			{
				// Box resizing works the same way as in BRUSHBOX, with only the corner moving.
				yBoxPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.downPressed)
			{
				yBoxPos --;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.rightPressed)
			{
				xBoxPos ++;
			}
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.leftPressed)
			{
				xBoxPos --;
			}

			xBoxPos = Mathf.Clamp (xBoxPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);
			yBoxPos = Mathf.Clamp (yBoxPos, tileBorder, ArenaCreatorGlobal.arenaCreatorManager.maxSize - tileBorder);

			// Corner ordering and the 4 by 5 example work the same way as in BRUSHBOX.
			Vector2 startPosition = new Vector2(xPos, yPos);
			Vector2 endPosition = new Vector2(xBoxPos, yBoxPos);

			if(xBoxPos < xPos)
			{
				startPosition.x = xBoxPos;
				endPosition.x = xPos;
			}
			if(yBoxPos < yPos)
			{
				startPosition.y = yBoxPos;
				endPosition.y = yPos;
			}

			float xSize = endPosition.x - startPosition.x;
			float ySize = endPosition.y - startPosition.y;

			cursorObject.transform.position = Vector3.Lerp (cursorObject.transform.position, new Vector3(((startPosition.x + endPosition.x)/2) - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, ((startPosition.y + endPosition.y)/2) - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight), Time.deltaTime * 25);
			cursorObject.transform.localScale = Vector3.Lerp (cursorObject.transform.localScale, new Vector3(xSize + 1, ySize + 1, 1), Time.deltaTime * 25);
			cursorObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(xSize + 1, ySize + 1);

			//CLEAR ALL TILES
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.aPressed || ArenaCreatorGlobal.arenaCreatorManager.inputs.bPressed)
			{
				// A and B both confirm the clear here, while X is the way out.
				ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState = ArenaCreatorManager.CreatorState.BRUSH;

				for(int i = (int)(startPosition.x + 0.1f); i <= (int)(endPosition.x + 0.1f); i ++)
				{
					for(int j = (int)(startPosition.y + 0.1f); j <= (int)(endPosition.y + 0.1f); j ++)
					{
						// Cleared cells become new EMPTY, WHITE tiles on layer 0, facing RIGHT by
						// the constructor default.
						ArenaCreatorManager.currentArena.tileArray[i, j] = new ArenaTile(ArenaTile.TileType.EMPTY, ArenaTile.TileColor.WHITE, 0);
					}
				}
				// The mesh is rebuilt once after every cell in the box is cleared.
				ArenaCreatorGlobal.arenaCreatorManager.RebuildMesh();

				xPos = xBoxPos;
				yPos = yBoxPos;

				cursorObject.transform.position = new Vector3(xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight);
				cursorObject.transform.localScale = Vector3.one;
				cursorObject.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
			}

			//BACK
			if(ArenaCreatorGlobal.arenaCreatorManager.inputs.xPressed)
			{
				// X leaves without clearing, and the anchor still moves onto the corner.
				ArenaCreatorGlobal.arenaCreatorManager.currentCreatorState = ArenaCreatorManager.CreatorState.BRUSH;

				xPos = xBoxPos;
				yPos = yBoxPos;

				cursorObject.transform.position = new Vector3(xPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight);
				cursorObject.transform.localScale = Vector3.one;
				cursorObject.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
			}

			//SET CURSOR APPEARANCE
			cursorObject.GetComponent<Renderer>().material.SetColor("_TintColor", deleteColor);

			//STATIC CAMERA CONTROL
			ArenaCreatorGlobal.arenaCreatorManager.cameraControl.camTarget.transform.position = Vector3.Lerp (ArenaCreatorGlobal.arenaCreatorManager.cameraControl.camTarget.transform.position, new Vector3(xBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, yBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2, cursorHeight), Time.deltaTime * 25);

			//TEXT
			coordinateText.text = "(" + (xBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ", " + (yBoxPos - ArenaCreatorGlobal.arenaCreatorManager.maxSize/2) + ")";
		}
    }
}
