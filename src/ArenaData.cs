/*
 * Defines the value kept in each arena grid cell and the render settings for each tile type.
 * Duplicate returns the separate copy that the cursor writes into the grid. EqualTo compares type,
 * color and direction but ignores layer.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ArenaTile
{
	public enum TileType {EMPTY, GROUND, WALL, ANGLEGROUND, ANGLEWALL, ANGLEWALLANDGROUND, SPIKE, BUMPER, SPEEDBOOST, GOAL1, GOAL2, SPAWN1, SPAWN2};
	public enum TileColor {WHITE, LIGHTGREY, DARKGREY, BLACK, RED, ORANGE, YELLOW, GREEN, CYAN, BLUE, PURPLE, BROWN};
	/// <summary>
	/// Order matters: the cursor rotates by stepping these integer values, and saved strings store
	/// each value plus 33.
	/// </summary>
	public enum Direction {RIGHT, UP, LEFT, DOWN};
	public TileType type;
	public TileColor color;
	public int layer;
	public Direction direction;

	public ArenaTile (TileType type_, TileColor color_, int layer_, Direction direction_ = Direction.RIGHT)
	{
		type = type_;
		color = color_;
		layer = layer_;
		direction = direction_;
	}

	public ArenaTile Duplicate ()
	{
		return new ArenaTile(type, color, layer, direction);
	}

	public bool EqualTo (ArenaTile otherTile)
	{
		// Tiles on different layers still compare equal; otherTile must not be null.
		return (type == otherTile.type && color == otherTile.color && direction == otherTile.direction);
	}
}

[System.Serializable]
public class ArenaTileData
{
	public string name = "Arena Tile";
	public ArenaTile.TileType tileType;
	public Mesh tileMesh;
	public Material tileMaterial, tileMaterialSecondary, tileMaterialTransparent, tileMaterialSecondaryTransparent;
	public bool useColorOnPrimary, useColorOnSecondary;
}
