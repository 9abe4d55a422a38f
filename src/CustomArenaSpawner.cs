/*
 * Turns a CustomArena's tile grid into a rendered mesh, gameplay objects and 2D physics colliders,
 * and sets the background texture. The length of the grid's first dimension is used for both axes,
 * so the grid is treated as square. SpawnMesh feeds merged quads and slope triangles to
 * meshBuilder, one submesh per tile color for ground faces and twelve more for walls.
 * SpawnElements instantiates prefabs for special tiles and records them in elements so
 * ClearElements can destroy them. SpawnColliders builds row-merged box colliders and two rings of
 * forcefield around occupied tiles, using occupiedWithCollider as shared scratch state. Each pass
 * walks only the inner tiles, and all of them centre tile (x, y) near world (x - size/2, y -
 * size/2).
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomArenaSpawner : MonoBehaviour {
	public GameObject spikePropPrefab;
	public GameObject bumperPropPrefab;
	public GameObject boosterPropPrefab;
	public GameObject goal1PropPrefab;
	public GameObject goal2PropPrefab;
	public GameObject spawn1PropPrefab;
	public GameObject spawn2PropPrefab;

	/// <summary>
	/// Element prefabs are used when displayOnly is false; goals share one prefab and spawns share
	/// another, told apart only by the parent they are attached to.
	/// </summary>
	public GameObject spikeElementPrefab;
	public GameObject bumperElementPrefab;
	public GameObject boosterElementPrefab;
	public GameObject goalElementPrefab;
	public GameObject spawnElementPrefab;
	
	/// <summary>
	/// Box colliders are stretched horizontally over a run of tiles, while the angled prefab is
	/// placed once per slope tile and rotated by its direction.
	/// </summary>
	public GameObject boxColliderPrefab;
	public GameObject angledColliderPrefab;
	/// <summary>
	/// Rebuilt by each SpawnColliders call: true for non-empty inner tiles, then widened by the
	/// first forcefield ring before the second ring is found.
	/// </summary>
	public bool[,] occupiedWithCollider;

	/// <summary>
	/// Every object SpawnElements creates is added here so ClearElements can destroy it later.
	/// </summary>
	public List<GameObject> elements;
	public GameObject[] tilePrefabs;
	public Color[] tileColors;

	public GameObject backgroundObject;
	/// <summary>
	/// Indexed by CustomArena.gradient in AssignBackgroundColor, so any gradient value used must be
	/// a valid index into this array.
	/// </summary>
	public Texture2D[] backgroundTextures;
	
	/// <summary>
	/// SpawnMesh and ClearMesh both call InitializeData before adding any faces and CreateFinalMesh
	/// last.
	/// </summary>
	public MeshBuilder meshBuilder;
	
	/// <summary>
	/// Builds the whole arena mesh inside one InitializeData/CreateFinalMesh bracket. In mesh space
	/// a tile at column x spans x to x+1 and row y spans y-1 to y. The transform offset lines this
	/// up with elements and colliders: with borderSize 20, tile (3, 5) covers world x -7.5 to -6.5
	/// and y -5.5 to -4.5, centred on (-7, -5) as in SpawnElements. The z offset of .5 puts ground
	/// faces (mesh z 0) at world z 0.5 and wall tops (mesh z -1) at world -0.5.
	/// </summary>
	public void SpawnMesh(CustomArena customArena, bool displayOnly=false) {
		float borderSize = customArena.tileArray.GetLength(0);
		meshBuilder.InitializeData();
		transform.position = new Vector3(-borderSize/2f-.5f, -borderSize/2f+.5f, .5f);

		// Each pass handles one tile color, and (int)color is both the selector and the submesh
		// index: 0 to 11 for ground faces and that value plus 12 for wall faces. Only colors whose
		// int value lies in 0 to 11 are ever matched.
		for (int iterationZ=0; iterationZ<12; iterationZ++) {

			//GROUND SIDES
			//Down
			for (int y=1; y<borderSize-1; y++) {
				// -1 means no run is open; each run variable returns to -1 after its quad is
				// emitted.
				int xFaceMin = -1;
				int xDownMin = -1;
				int xUpMin = -1;
				int xFaceMax = -1;
				int xDownMax = -1;
				int xUpMax = -1;

				for (int x=1; x<borderSize-1; x++) {
					// HasGroundTile counts walls and special tiles as ground, so a floor face is
					// drawn under them too; slope tiles fail here and get a triangle in the slope
					// pass instead.
					if (HasGroundTile(customArena.tileArray[x, y]) && iterationZ == (int)customArena.tileArray[x, y].color) {
						if (xFaceMin == -1) {
							xFaceMin = x;
						}
					}
					else {
						if (xFaceMin != -1) {
							xFaceMax = x;
							meshBuilder.AddQuad(
								new Vector3(xFaceMin, y, 0), 
								new Vector3(xFaceMax, y, 0), 
								new Vector3(xFaceMax, y-1, 0), 
								new Vector3(xFaceMin, y-1, 0), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ
							);
							xFaceMin = -1;
							xFaceMax = -1;
						}
					}

					// xUpMin collects the edge at mesh y-1, which gets normal Vector3.up. The edge
					// is drawn only when this tile presents a downward side and the tile below
					// presents no upward side, so the face shared by two solid tiles is skipped.
					// The neighbour's color is not checked.
					if (HasGroundSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.DOWN) 
					&& !HasGroundSideOnDirection(customArena.tileArray[x, y-1], ArenaTile.Direction.UP) && iterationZ == (int)customArena.tileArray[x, y].color) {
						if (xUpMin == -1) {
							xUpMin = x;
						}
					}
					else {
						if (xUpMin != -1) {
							xUpMax = x;
							// Ground side faces span depth 0 to 1 along z and use the pass's color
							// as their submesh.
							meshBuilder.AddQuad(
								new Vector3(xUpMin, y-1, 0), 
								new Vector3(xUpMax, y-1, 0), 
								new Vector3(xUpMax, y-1, 1), 
								new Vector3(xUpMin, y-1, 1), 
								Vector3.up, Vector3.up,
								iterationZ
							);
							xUpMin = -1;
							xUpMax = -1;
						}
					}

					// Mirror of the previous test for the edge at mesh y, toward row y+1, tracked
					// in xDownMin with normal Vector3.down.
					if (HasGroundSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.UP) 
					&& !HasGroundSideOnDirection(customArena.tileArray[x, y+1], ArenaTile.Direction.DOWN) && iterationZ == (int)customArena.tileArray[x, y].color) {
						if (xDownMin == -1) {
							xDownMin = x;
						}
					}
					else {
						if (xDownMin != -1) {
							xDownMax = x;
							meshBuilder.AddQuad(
								new Vector3(xDownMin, y, 1),
								new Vector3(xDownMax, y, 1), 
								new Vector3(xDownMax, y, 0), 
								new Vector3(xDownMin, y, 0), 
								Vector3.down, Vector3.down,
								iterationZ
							);
							xDownMin = -1;
							xDownMax = -1;
						}
					}
				}
			}

			//Left/Right
			for (int x=1; x<borderSize-1; x++) {
				int yLeftMin = -1;
				int yRightMin = -1;
				int yLeftMax = -1;
				int yRightMax = -1;

				for (int y=1; y<borderSize-1; y++) {
					// A left edge is drawn where the neighbour at x-1 presents no right side;
					// slope tiles count only for the two sides HasGroundSideOnDirection grants
					// them.
					if (HasGroundSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.LEFT) && !HasGroundSideOnDirection(customArena.tileArray[x-1, y], ArenaTile.Direction.RIGHT) 
					&& iterationZ == (int)customArena.tileArray[x, y].color) {
						if (yLeftMin == -1) {
							yLeftMin = y;
						}
					}
					else {
						if (yLeftMin != -1) {
							yLeftMax = y;
							meshBuilder.AddQuad(
								new Vector3(x, yLeftMin-1, 1), 
								new Vector3(x, yLeftMax-1, 1), 
								new Vector3(x, yLeftMax-1, 0),
								new Vector3(x, yLeftMin-1, 0),
								Vector3.left, Vector3.left,
								iterationZ
							);
							yLeftMin = -1;
							yLeftMax = -1;
						}
					}

					// Right edges sit at mesh x+1, on the far side of the tile's unit-wide column.
					if (HasGroundSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.RIGHT) && !HasGroundSideOnDirection(customArena.tileArray[x+1, y], ArenaTile.Direction.LEFT) 
					&& iterationZ == (int)customArena.tileArray[x, y].color) {
						if (yRightMin == -1) {
							yRightMin = y;
						}
					}
					else {
						if (yRightMin != -1) {
							yRightMax = y;
							meshBuilder.AddQuad(
								new Vector3(x+1, yRightMin-1, 0), 
								new Vector3(x+1, yRightMax-1, 0), 
								new Vector3(x+1, yRightMax-1, 1), 
								new Vector3(x+1, yRightMin-1, 1), 
								Vector3.right, Vector3.right,
								iterationZ
							);
							yRightMin = -1;
							yRightMax = -1;
						}
					}
				}
			}

			
			
			//WALL SIDES
			//Down
			for (int y=1; y<borderSize-1; y++) {
				int xFaceMin = -1;
				int xDownMin = -1;
				int xUpMin = -1;
				int xFaceMax = -1;
				int xDownMax = -1;
				int xUpMax = -1;

				for (int x=1; x<borderSize-1; x++) {
					// Only WALL counts as a full wall face here; angled wall tiles get their
					// triangle in the slope pass.
					if (HasWallTile(customArena.tileArray[x, y]) && iterationZ == (int)customArena.tileArray[x, y].color) {
						if (xFaceMin == -1) {
							xFaceMin = x;
						}
					}
					else {
						if (xFaceMin != -1) {
							xFaceMax = x;
							meshBuilder.AddQuad(
								new Vector3(xFaceMin, y, -1), 
								new Vector3(xFaceMax, y, -1),
								new Vector3(xFaceMax, y-1, -1), 
								new Vector3(xFaceMin, y-1, -1), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ + 12
							);
							xFaceMin = -1;
							xFaceMax = -1;
						}
					}

					if (HasWallSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.DOWN) 
						&& !HasWallSideOnDirection(customArena.tileArray[x, y-1], ArenaTile.Direction.UP) && iterationZ == (int)customArena.tileArray[x, y].color) {
						if (xUpMin == -1) {
							xUpMin = x;
						}
					}
					else {
						if (xUpMin != -1) {
							xUpMax = x;
							meshBuilder.AddQuad(
								new Vector3(xUpMin, y-1, -1), 
								new Vector3(xUpMax, y-1, -1), 
								new Vector3(xUpMax, y-1, 0), 
								new Vector3(xUpMin, y-1, 0), 
								Vector3.up, Vector3.up,
								iterationZ + 12
							);
							xUpMin = -1;
							xUpMax = -1;
						}
					}

					if (HasWallSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.UP) 
						&& !HasWallSideOnDirection(customArena.tileArray[x, y+1], ArenaTile.Direction.DOWN) && iterationZ == (int)customArena.tileArray[x, y].color) {
						if (xDownMin == -1) {
							xDownMin = x;
						}
					}
					else {
						if (xDownMin != -1) {
							xDownMax = x;
							meshBuilder.AddQuad(
								new Vector3(xDownMin, y, 0), 
								new Vector3(xDownMax, y, 0), 
								new Vector3(xDownMax, y, -1), 
								new Vector3(xDownMin, y, -1), 
								Vector3.down, Vector3.down, 
								iterationZ + 12
							);
							xDownMin = -1;
							xDownMax = -1;
						}
					}
				}
			}

			//Left/Right
			for (int x=1; x<borderSize-1; x++) {
				int yLeftMin = -1;
				int yRightMin = -1;
				int yLeftMax = -1;
				int yRightMax = -1;

				for (int y=1; y<borderSize-1; y++) {
					if (HasWallSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.LEFT) && !HasWallSideOnDirection(customArena.tileArray[x-1, y], ArenaTile.Direction.RIGHT) 
					&& iterationZ == (int)customArena.tileArray[x, y].color) {
						if (yLeftMin == -1) {
							yLeftMin = y;
						}
					}
					else {
						if (yLeftMin != -1) {
							yLeftMax = y;
							meshBuilder.AddQuad(
								new Vector3(x, yLeftMin-1, 0), 
								new Vector3(x, yLeftMax-1, 0), 
								new Vector3(x, yLeftMax-1, -1),
								new Vector3(x, yLeftMin-1, -1),
								Vector3.left, Vector3.left,
								iterationZ + 12
							);
							yLeftMin = -1;
							yLeftMax = -1;
						}
					}

					if (HasWallSideOnDirection(customArena.tileArray[x, y], ArenaTile.Direction.RIGHT) && !HasWallSideOnDirection(customArena.tileArray[x+1, y], ArenaTile.Direction.LEFT) 
					&& iterationZ == (int)customArena.tileArray[x, y].color) {
						if (yRightMin == -1) {
							yRightMin = y;
						}
					}
					else {
						if (yRightMin != -1) {
							yRightMax = y;
							meshBuilder.AddQuad(
								new Vector3(x+1, yRightMin-1, -1), 
								new Vector3(x+1, yRightMax-1, -1), 
								new Vector3(x+1, yRightMax-1, 0), 
								new Vector3(x+1, yRightMin-1, 0), 
								Vector3.right, Vector3.right,
								iterationZ + 12
							);
							yRightMin = -1;
							yRightMax = -1;
						}
					}
				}
			}

			
			//SLOPES
			for (int y=1; y<borderSize-1; y++) {
				for (int x=1; x<borderSize-1; x++) {
					//Sloped Ground
					if (HasAngledGroundTile(customArena.tileArray[x, y]) && (int)customArena.tileArray[x, y].color == iterationZ) {
						ArenaTile.Direction direction = customArena.tileArray[x, y].direction;
						
						//Border Triangle
						if (direction == ArenaTile.Direction.LEFT) {
							meshBuilder.AddTriangle(
								new Vector3(x, y, 0), 
								new Vector3(x+1, y, 0), 
								new Vector3(x+1, y-1, 0), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ
							);
							meshBuilder.AddQuad(
								new Vector3(x, y, 0), 
								new Vector3(x+1, y-1, 0), 
								new Vector3(x+1, y-1, 1), 
								new Vector3(x, y, 1), 
								(Vector3.up + Vector3.left).normalized, Vector3.up,
								iterationZ
							);
						}
						else if (direction == ArenaTile.Direction.UP) {
							// UP keeps the lower right half, matching its DOWN and RIGHT sides;
							// RIGHT below keeps the lower left half and DOWN the upper left half,
							// each matching its two granted sides.
							meshBuilder.AddTriangle(
								new Vector3(x, y-1, 0), 
								new Vector3(x+1, y, 0), 
								new Vector3(x+1, y-1, 0), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ
							);
							meshBuilder.AddQuad(
								new Vector3(x+1, y, 0), 
								new Vector3(x, y-1, 0), 
								new Vector3(x, y-1, 1), 
								new Vector3(x+1, y, 1), 
								(Vector3.down + Vector3.left).normalized, Vector3.down,
								iterationZ
							);
						}

						else if (direction == ArenaTile.Direction.RIGHT) {
							meshBuilder.AddTriangle(
								new Vector3(x, y-1, 0), 
								new Vector3(x, y, 0), 
								new Vector3(x+1, y-1, 0), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ
							);
							meshBuilder.AddQuad(
								new Vector3(x+1, y-1, 0), 
								new Vector3(x, y, 0), 
								new Vector3(x, y, 1), 
								new Vector3(x+1, y-1, 1), 
								(Vector3.down + Vector3.right).normalized, Vector3.down,
								iterationZ
							);
						}
						else if (direction == ArenaTile.Direction.DOWN) {
							meshBuilder.AddTriangle(
								new Vector3(x, y-1, 0), 
								new Vector3(x, y, 0), 
								new Vector3(x+1, y, 0), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ
							);
							meshBuilder.AddQuad(
								new Vector3(x+1, y, 1), 
								new Vector3(x, y-1, 1), 
								new Vector3(x, y-1, 0), 
								new Vector3(x+1, y, 0), 
								(Vector3.up + Vector3.right).normalized, Vector3.up,
							iterationZ
							);
						}
					}

					//Sloped Wall
					if (HasAngledWallTile(customArena.tileArray[x, y]) && (int)customArena.tileArray[x, y].color == iterationZ) {
						ArenaTile.Direction direction = customArena.tileArray[x, y].direction;
						
						//Border Triangle
						if (direction == ArenaTile.Direction.LEFT) {
							meshBuilder.AddTriangle(
								new Vector3(x, y, -1), 
								new Vector3(x+1, y, -1), 
								new Vector3(x+1, y-1, -1), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ + 12
							);
							meshBuilder.AddQuad(
								new Vector3(x, y, -1), 
								new Vector3(x+1, y-1, -1), 
								new Vector3(x+1, y-1, 0), 
								new Vector3(x, y, 0), 
								(Vector3.up + Vector3.left).normalized, Vector3.up, 
								iterationZ + 12
							);
						}
						else if (direction == ArenaTile.Direction.UP) {
							meshBuilder.AddTriangle(
								new Vector3(x, y-1, -1), 
								new Vector3(x+1, y, -1), 
								new Vector3(x+1, y-1, -1), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ + 12
							);
							meshBuilder.AddQuad(
								new Vector3(x+1, y, -1), 
								new Vector3(x, y-1, -1), 
								new Vector3(x, y-1, 0), 
								new Vector3(x+1, y, 0), 
								(Vector3.down + Vector3.left).normalized, Vector3.down,
								iterationZ + 12
							);
						}

						else if (direction == ArenaTile.Direction.RIGHT) {
							meshBuilder.AddTriangle(
								new Vector3(x, y-1, -1), 
								new Vector3(x, y, -1), 
								new Vector3(x+1, y-1, -1), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ + 12
							);
							meshBuilder.AddQuad(
								new Vector3(x+1, y-1, -1), 
								new Vector3(x, y, -1), 
								new Vector3(x, y, 0), 
								new Vector3(x+1, y-1, 0), 
								(Vector3.down + Vector3.right).normalized, Vector3.down,
								iterationZ + 12
							);
						}
						else if (direction == ArenaTile.Direction.DOWN) {
							meshBuilder.AddTriangle(
								new Vector3(x, y-1, -1), 
								new Vector3(x, y, -1), 
								new Vector3(x+1, y, -1), 
								-Vector3.forward, -Vector3.forward, 
								iterationZ + 12
							);
							meshBuilder.AddQuad(
								new Vector3(x+1, y, 0), 
								new Vector3(x, y-1, 0), 
								new Vector3(x, y-1, -1), 
								new Vector3(x+1, y, -1), 
								(Vector3.up + Vector3.right).normalized, Vector3.up,
								iterationZ + 12
							);
						}
					}
				}
			}
		}

		// Called once after all twelve passes, so the single mesh holds every submesh.
		meshBuilder.CreateFinalMesh();
	}

	/// <summary>
	/// True for each type with a full square of floor, including WALL and ANGLEWALLANDGROUND;
	/// EMPTY, ANGLEGROUND and ANGLEWALL return false.
	/// </summary>
	public bool HasGroundTile(ArenaTile arenaTile) {
		if (arenaTile.type == ArenaTile.TileType.ANGLEWALLANDGROUND
		|| arenaTile.type == ArenaTile.TileType.BUMPER
		|| arenaTile.type == ArenaTile.TileType.GOAL1
		|| arenaTile.type == ArenaTile.TileType.GOAL2
		|| arenaTile.type == ArenaTile.TileType.GROUND
		|| arenaTile.type == ArenaTile.TileType.SPAWN1
		|| arenaTile.type == ArenaTile.TileType.SPAWN2
		|| arenaTile.type == ArenaTile.TileType.SPEEDBOOST
		|| arenaTile.type == ArenaTile.TileType.SPIKE
		|| arenaTile.type == ArenaTile.TileType.WALL) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tells whether a tile presents a solid edge on the given side: full ground tiles on all four
	/// sides, slope tiles on two. For example, a slope with direction RIGHT presents LEFT and DOWN
	/// and nothing else, and any other tile type presents nothing.
	/// </summary>
	public bool HasGroundSideOnDirection(ArenaTile arenaTile, ArenaTile.Direction direction) {
		if (HasGroundTile(arenaTile)) {
			return true;
		}
		if (HasAngledGroundTile(arenaTile)) {
			if (direction == ArenaTile.Direction.LEFT && (arenaTile.direction == ArenaTile.Direction.RIGHT || arenaTile.direction == ArenaTile.Direction.DOWN)) {
				return true;
			}
			if (direction == ArenaTile.Direction.DOWN && (arenaTile.direction == ArenaTile.Direction.UP || arenaTile.direction == ArenaTile.Direction.RIGHT)) {
				return true;
			}
			if (direction == ArenaTile.Direction.RIGHT && (arenaTile.direction == ArenaTile.Direction.UP || arenaTile.direction == ArenaTile.Direction.LEFT)) {
				return true;
			}
			if (direction == ArenaTile.Direction.UP && (arenaTile.direction == ArenaTile.Direction.LEFT || arenaTile.direction == ArenaTile.Direction.DOWN)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same mapping as HasGroundSideOnDirection, applied to WALL and the angled wall types, so wall
	/// side culling follows the same rules as ground.
	/// </summary>
	public bool HasWallSideOnDirection(ArenaTile arenaTile, ArenaTile.Direction direction) {
		if (HasWallTile(arenaTile)) {
			return true;
		}
		if (HasAngledWallTile(arenaTile)) {
			if (direction == ArenaTile.Direction.LEFT && (arenaTile.direction == ArenaTile.Direction.RIGHT || arenaTile.direction == ArenaTile.Direction.DOWN)) {
				return true;
			}
			if (direction == ArenaTile.Direction.DOWN && (arenaTile.direction == ArenaTile.Direction.UP || arenaTile.direction == ArenaTile.Direction.RIGHT)) {
				return true;
			}
			if (direction == ArenaTile.Direction.RIGHT && (arenaTile.direction == ArenaTile.Direction.UP || arenaTile.direction == ArenaTile.Direction.LEFT)) {
				return true;
			}
			if (direction == ArenaTile.Direction.UP && (arenaTile.direction == ArenaTile.Direction.LEFT || arenaTile.direction == ArenaTile.Direction.DOWN)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only WALL; ANGLEWALLANDGROUND is counted as ground but is not a full wall.
	/// </summary>
	public bool HasWallTile(ArenaTile arenaTile) {
		if (arenaTile.type == ArenaTile.TileType.WALL) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ANGLEWALL counts as angled ground too, so it gets both a sloped floor and a sloped wall.
	/// </summary>
	public bool HasAngledGroundTile(ArenaTile arenaTile) {
		if (arenaTile.type == ArenaTile.TileType.ANGLEGROUND || arenaTile.type == ArenaTile.TileType.ANGLEWALL) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// These two types carry a sloped wall; ANGLEWALLANDGROUND also gets full ground from
	/// HasGroundTile.
	/// </summary>
	public bool HasAngledWallTile(ArenaTile arenaTile) {
		if (arenaTile.type == ArenaTile.TileType.ANGLEWALL || arenaTile.type == ArenaTile.TileType.ANGLEWALLANDGROUND) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Destroys each tracked element, then replaces the list rather than clearing it, so the next
	/// SpawnElements call starts from an empty list.
	/// </summary>
	public void ClearElements() {
		for (int i=0; i<elements.Count; i++) {
			Destroy(elements[i]);
		}
		elements = new List<GameObject>();
	}

	/// <summary>
	/// Produces an empty mesh by finishing the builder right after reinitializing it, with no faces
	/// added in between.
	/// </summary>
	public void ClearMesh() {
		meshBuilder.InitializeData();
		meshBuilder.CreateFinalMesh();
	}

	/// <summary>
	/// Instantiates one object per special inner tile, using prop prefabs when displayOnly is true
	/// and gameplay prefabs otherwise, and records each one in elements. In gameplay mode, goals
	/// and spawns are parented under Globals.gameManager.currentArena, which must already be set.
	/// </summary>
	public void SpawnElements(CustomArena customArena, bool displayOnly=false, bool showSpawnPoints=false) {
		float borderSize = customArena.tileArray.GetLength(0);

		bool hasSpawnPoint1 = false;
		bool hasSpawnPoint2 = false;

		// Placeholder spawns, made when a team has no spawn tile, sit at the world origin.
		Vector3 disabledPosition = new Vector3(0, 0, 0);
		for (int y=1; y<borderSize-1; y++) {
			for (int x=1; x<borderSize-1; x++) {
				GameObject spawnedObject = null;
				// Uses the same centring as SpawnMesh. borderSize is a float, so /2 keeps halves:
				// size 21 and x 1 give -9.5. Elements sit at z 0.45 and spawns at z 0.
				Vector3 elementPosition = new Vector3(-borderSize/2 + x, -borderSize/2 + y, 0.45f);
				Vector3 spawnPosition = new Vector3(-borderSize/2 + x, -borderSize/2 + y, 0);

				if (customArena.tileArray[x, y].type == ArenaTile.TileType.BUMPER) {
					if (displayOnly) {
						spawnedObject = Instantiate(bumperPropPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
					else {	
						spawnedObject = Instantiate(bumperElementPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
				}
				else if (customArena.tileArray[x, y].type == ArenaTile.TileType.SPIKE) {
					if (displayOnly) {
						spawnedObject = Instantiate(spikePropPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
					else {	
						spawnedObject = Instantiate(spikeElementPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
				}
				else if (customArena.tileArray[x, y].type == ArenaTile.TileType.SPEEDBOOST) {
					if (displayOnly) {
						spawnedObject = Instantiate(boosterPropPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
					else {	
						spawnedObject = Instantiate(boosterElementPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
				}
				else if (customArena.tileArray[x, y].type == ArenaTile.TileType.GOAL1) {
					if (displayOnly) {
						spawnedObject = Instantiate(goal1PropPrefab, elementPosition, Quaternion.identity) as GameObject;	
					}
					else {
						spawnedObject = Instantiate(goalElementPrefab, elementPosition, Quaternion.identity) as GameObject;
						// The goal node moves to each GOAL1 tile in turn, so after the scan it
						// rests on the last one reached: the highest row and, within that row, the
						// rightmost column.
						spawnedObject.transform.parent = Globals.gameManager.currentArena.goals0Parent.transform;
						Globals.gameManager.currentArena.goalNodes[0].transform.position = elementPosition;
					}
				}
				else if (customArena.tileArray[x, y].type == ArenaTile.TileType.GOAL2) {
					if (displayOnly) {
						spawnedObject = Instantiate(goal2PropPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
					else {
						spawnedObject = Instantiate(goalElementPrefab, elementPosition, Quaternion.identity) as GameObject;
						spawnedObject.transform.parent = Globals.gameManager.currentArena.goals1Parent.transform;
						// Same for goalNodes[1] and GOAL2 tiles.
						Globals.gameManager.currentArena.goalNodes[1].transform.position = elementPosition;
					}
				}
				else if (customArena.tileArray[x, y].type == ArenaTile.TileType.SPAWN1) {
					// The gameplay spawn sits at z 0 under spawnPoints[0], and the flag stops a
					// placeholder being made later.
					if (!displayOnly) {
						spawnedObject = Instantiate(spawnElementPrefab, spawnPosition, Quaternion.identity) as GameObject;
						spawnedObject.transform.parent = Globals.gameManager.currentArena.spawnPoints[0].transform;
						hasSpawnPoint1 = true;
					}
					// Markers for spawn points appear only when asked for, so they can be shown in
					// play as well as in preview; the real spawn made above is tracked first.
					if (showSpawnPoints) {
						if (spawnedObject != null) { elements.Add(spawnedObject); }
						spawnedObject = Instantiate(spawn1PropPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
				}
				else if (customArena.tileArray[x, y].type == ArenaTile.TileType.SPAWN2) {
					if (!displayOnly) {
						spawnedObject = Instantiate(spawnElementPrefab, spawnPosition, Quaternion.identity) as GameObject;
						spawnedObject.transform.parent = Globals.gameManager.currentArena.spawnPoints[1].transform;
						hasSpawnPoint2 = true;
					}
					if (showSpawnPoints) {
						if (spawnedObject != null) { elements.Add(spawnedObject); }
						spawnedObject = Instantiate(spawn2PropPrefab, elementPosition, Quaternion.identity) as GameObject;
					}
				}
				// Tiles of any other type, including plain ground and walls, leave spawnedObject
				// null and add nothing.
				if (spawnedObject != null) {
					elements.Add(spawnedObject);
				}
			}
		}

		// In gameplay mode, each of the two spawn parents gets at least one child from this call.
		// A team with no spawn tile gets a placeholder at disabledPosition, which is also tracked
		// for ClearElements.
		if (!displayOnly) {
			if (!hasSpawnPoint1) {
				GameObject tempSpawn = Instantiate(spawnElementPrefab, disabledPosition, Quaternion.identity) as GameObject;
				tempSpawn.transform.parent = Globals.gameManager.currentArena.spawnPoints[0].transform;
				elements.Add(tempSpawn);
			}
			if (!hasSpawnPoint2) {
				GameObject tempSpawn = Instantiate(spawnElementPrefab, disabledPosition, Quaternion.identity) as GameObject;
				tempSpawn.transform.parent = Globals.gameManager.currentArena.spawnPoints[1].transform;
				elements.Add(tempSpawn);
			}
		}
	}

	/// <summary>
	/// Builds the physics layout: merged Ground boxes, two rings of Forcefield boxes around every
	/// non-empty tile, merged Wall boxes, and per-tile angled colliders for slopes.
	/// </summary>
	public void SpawnColliders(CustomArena customArena) {
		float borderSize = customArena.tileArray.GetLength(0);
		// Cells on the outer border stay false, because only inner tiles are ever set.
		occupiedWithCollider = new bool[(int)borderSize, (int)borderSize];

		//GROUND
		bool[,] hadGround = new bool[(int)borderSize, (int)borderSize];
		for (int y=1; y<borderSize-1; y++) {
			int xMin = -1;
			int xMax = -1;
			for (int x=1; x<borderSize-1; x++) {

				//Context for further collider spawning
				if (customArena.tileArray[x, y].type != ArenaTile.TileType.EMPTY) {
					occupiedWithCollider[x, y] = true;
				}
				
				//BoxColliders
				if (HasGroundTile(customArena.tileArray[x, y])) {
					if (xMin == -1) {
						xMin = x;
					}
				}
				else {
					if (xMin != -1) {
						xMax = x;

						// The centre is the run midpoint shifted by -size/2 - .5. Run x 3 to 6
						// with size 20 gives 4.5 - 10.5 = -6, the centre of tiles 3, 4 and 5 in
						// SpawnElements, with width 3. The y axis uses -size/2 without the
						// half-tile shift.
						GameObject boxCollider = Instantiate(boxColliderPrefab, (new Vector3((xMin+xMax) / 2f, y, 0) + 
							new Vector3(-borderSize/2 - .5f, -borderSize/2, 0.5f)), Quaternion.identity) as GameObject;
						boxCollider.GetComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(xMin-xMax), 1);
						boxCollider.layer = LayerMask.NameToLayer("Ground");

						xMin = -1;
						xMax = -1;
					}
				}
			}
		}

		//FORCEFIELD SURROUNDING GROUND
		for (int y=1; y<borderSize-1; y++) {
			int xMin = -1;
			int xMax = -1;
			for (int x=1; x<borderSize-1; x++) {
				if (ColliderAdjacentToPosition(occupiedWithCollider, x, y, (int)borderSize-1, (int)borderSize-1)) {
					hadGround[x, y] = true;
					if (xMin == -1) {
						xMin = x;
					}
				}
				else {
					hadGround[x, y] = false;
					if (xMin != -1) {
						xMax = x;

						GameObject boxCollider = Instantiate(boxColliderPrefab, (new Vector3((xMin+xMax)/2f, y, 0) + 
							new Vector3(-borderSize/2 - .5f, -borderSize/2, 0.5f)), Quaternion.identity) as GameObject;
						boxCollider.GetComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(xMin-xMax), 1);
						boxCollider.layer = LayerMask.NameToLayer("Forcefield");

						xMin = -1;
						xMax = -1;
					}
				}
			}
		}
		
		// Adding the first ring to the occupied set makes the next pass find the cells just
		// outside it.
		for (int y=1; y<borderSize-1; y++) {
			for (int x=1; x<borderSize-1; x++) {
				occupiedWithCollider[x, y] = occupiedWithCollider[x, y] || hadGround[x, y];
			}
		}

		// Second ring, one cell further out; cells of the first ring now count as occupied and are
		// skipped.
		for (int y=1; y<borderSize-1; y++) {
			int xMin = -1;
			int xMax = -1;
			for (int x=1; x<borderSize-1; x++) {
				if (ColliderAdjacentToPosition(occupiedWithCollider, x, y, (int)borderSize-1, (int)borderSize-1)) {
					hadGround[x, y] = true;
					if (xMin == -1) {
						xMin = x;
					}
				}
				else {
					hadGround[x, y] = false;
					if (xMin != -1) {
						xMax = x;

						GameObject boxCollider = Instantiate(boxColliderPrefab, (new Vector3((xMin+xMax)/2f, y, 0) + 
							new Vector3(-borderSize/2 - .5f, -borderSize/2, 0.5f)), Quaternion.identity) as GameObject;
						boxCollider.GetComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(xMin-xMax), 1);
						boxCollider.layer = LayerMask.NameToLayer("Forcefield");

						xMin = -1;
						xMax = -1;
					}
				}
			}
		}

		//WALL
		for (int y=1; y<borderSize-1; y++) {
			int xMin = -1;
			int xMax = -1;
			for (int x=1; x<borderSize-1; x++) {				
				if (customArena.tileArray[x, y].type == ArenaTile.TileType.WALL) {
					if (xMin == -1) {
						xMin = x;
					}
				}
				else {
					if (xMin != -1) {
						xMax = x;

						GameObject boxCollider = Instantiate(boxColliderPrefab, (new Vector3((xMin+xMax) / 2f, y, 0) + 
							new Vector3(-borderSize/2 - .5f, -borderSize/2, 0.5f)), Quaternion.identity) as GameObject;
						boxCollider.GetComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(xMin-xMax), 1);
						boxCollider.layer = LayerMask.NameToLayer("Wall");

						xMin = -1;
						xMax = -1;
					}
				}
			}
		}
		
		//SLOPES
		for (int y=1; y<borderSize-1; y++) {
			for (int x=1; x<borderSize-1; x++) {
				ArenaTile tile = customArena.tileArray[x, y];
				if (tile.type == ArenaTile.TileType.ANGLEGROUND || tile.type == ArenaTile.TileType.ANGLEWALL) { 
					// Rotation goes in 90 degree steps from the enum value: a direction whose int
					// value is 2 turns the collider 180 degrees.
					float angle = 90 * (int)tile.direction;
					
					// Angled colliders are placed at the tile centre, so they need no extra -.5 on
					// x; a one-tile box run from 3 to 4 also lands on (3+4)/2 - .5 = 3.
					GameObject angledCollider = Instantiate(angledColliderPrefab, (new Vector3(x, y, 0) + 
						new Vector3(-borderSize/2, -borderSize/2, 0.5f)), Quaternion.Euler(0, 0, angle)) as GameObject;
					angledCollider.layer = LayerMask.NameToLayer("Ground");
					// The Forcefield copy is turned a further 180 degrees from the Ground one.
					GameObject forcefieldCollider = Instantiate(angledColliderPrefab, (new Vector3(x, y, 0) + 
						new Vector3(-borderSize/2, -borderSize/2, 0.5f)), Quaternion.Euler(0, 0, angle + 180)) as GameObject;
					forcefieldCollider.layer = LayerMask.NameToLayer("Forcefield");
				}
				// ANGLEWALL tiles pass both tests and get three angled colliders: Ground,
				// Forcefield and Wall.
				if (tile.type == ArenaTile.TileType.ANGLEWALLANDGROUND || tile.type == ArenaTile.TileType.ANGLEWALL) { 
					float angle = 90 * (int)tile.direction;
					
					GameObject angledCollider = Instantiate(angledColliderPrefab, (new Vector3(x, y, 0) + 
						new Vector3(-borderSize/2, -borderSize/2, 0.5f)), Quaternion.Euler(0, 0, angle)) as GameObject;
					angledCollider.layer = LayerMask.NameToLayer("Wall");
				}
			}
		}
	}

	/// <summary>
	/// Returns true only for an unoccupied cell with an occupied neighbour among its eight, so an
	/// occupied cell is never part of a ring. The bounds checks keep reads within 0 to xMax and 0
	/// to yMax; callers pass size-1.
	/// </summary>
	public bool ColliderAdjacentToPosition(bool[,] occupied, int x, int y, int xMax, int yMax) {
		if (occupied[x, y]) {
			return false;
		}
		if (x > 0) {
			if (occupied[x-1, y]) {
				return true;
			}
			if (y > 0 && occupied[x-1, y-1]) {
				return true;
			}
			if (y < yMax && occupied[x-1, y+1]) {
				return true;
			}
		}
		if (x < xMax) {
			if (occupied[x+1, y]) {
				return true;
			}
			if (y > 0 && occupied[x+1, y-1]) {
				return true;
			}
			if (y < yMax && occupied[x+1, y+1]) {
				return true;
			}
		}
		if (y < yMax && occupied[x, y+1]) {
			return true;
		}
		if (y > 0 && occupied[x, y-1]) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// In Unity, reading Renderer.material gives this renderer its own material instance, so the
	/// texture change does not touch the shared material.
	/// </summary>
	public void AssignBackgroundColor(CustomArena customArena) {
		backgroundObject.GetComponent<Renderer>().material.mainTexture= backgroundTextures[customArena.gradient];
	}	
}
