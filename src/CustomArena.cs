/*
 * Holds one arena's square tile grid and its details, and converts them to and from a
 * semicolon-separated string. The string holds nine header fields (size, name, tagline, gradient,
 * min and max players, index, difficulty, published flag), then three tile fields of one character
 * per cell. InterpretString reads that same layout back, and the static helpers read single header
 * fields without parsing the grid.
 */
using UnityEngine;

[System.Serializable]
public class CustomArena
{
	public ArenaTile[,] tileArray;
	public string arenaName;
	public string arenaTagline;
	public int gradient;
	public int difficulty;
	public int minPlayers;
	public int maxPlayers;
	public int arenaIndex;
	public bool published;

	public CustomArena (int size, int arenaIndex_)
	{
		// A new grid holds null cells, and GenerateString needs every cell filled.
		tileArray = new ArenaTile[size, size];
		arenaIndex = arenaIndex_;
		arenaName = "Arena " + arenaIndex_;
		arenaTagline = "This is a tagline";
		gradient = 1;
		difficulty = 0;
		minPlayers = 2;
		maxPlayers = 4;
		published = false;
	}

	public string GenerateString ()
	{
		string returnData = string.Empty;
			
		returnData += tileArray.GetLength(0) + ";";
		// Name and tagline are written as they are, so they must not contain a semicolon or every
		// later field shifts on reading.
		returnData += arenaName + ";";
		returnData += arenaTagline + ";";
		returnData += gradient + ";";
		returnData += minPlayers + ";";
		returnData += maxPlayers + ";";
		returnData += arenaIndex + ";";
		returnData += difficulty + ";";
		returnData += (published ? "1;" : "0;");

		// Cells are written row by row, over i and then j, as the enum value plus 33. EMPTY (0)
		// becomes '!' and WALL (2) becomes '#', so a 3 by 3 grid gives nine characters.
		for(int i = 0; i < tileArray.GetLength(0); i ++)
		{
			for(int j = 0; j < tileArray.GetLength(1); j ++)
			{
				returnData += (char.ConvertFromUtf32((int)tileArray[i, j].type + 33));
			}
		}

		// Separates the type field from the color field.
		returnData += ";";

		for(int i = 0; i < tileArray.GetLength(0); i ++)
		{
			for(int j = 0; j < tileArray.GetLength(1); j ++)
			{
				returnData += (char.ConvertFromUtf32 ((int)tileArray[i, j].color + 33));
			}
		}

		// The direction field is the last one, with no separator after it.
		returnData += ";";

		for(int i = 0; i < tileArray.GetLength(0); i ++)
		{
			for(int j = 0; j < tileArray.GetLength(1); j ++)
			{
				returnData += (char.ConvertFromUtf32 ((int)tileArray[i, j].direction + 33));
			}
		}

		return returnData;
	}

	public void InterpretString (string input)
	{
		string[] brokenString = input.Split(';');

		// A non-numeric size makes int.Parse throw before any field is replaced.
		int size = int.Parse(brokenString[0]);
		// Computed as a long so a huge size cannot overflow before being compared with the field
		// lengths.
		long tileCount = (long)size * size;
		// The short-circuit order checks the field count before indexing fields 9 to 11. Short
		// tile data throws FormatException before the grid is replaced.
		if(size < 0 || brokenString.Length < 12
			|| brokenString[9].Length < tileCount
			|| brokenString[10].Length < tileCount
			|| brokenString[11].Length < tileCount)
		{
			throw new System.FormatException("Arena tile data does not match the arena size.");
		}

		tileArray = new ArenaTile[size, size];
		arenaName = brokenString[1];
		arenaTagline = brokenString[2];
		gradient = int.Parse(brokenString[3]);
		minPlayers = int.Parse(brokenString[4]);
		maxPlayers = int.Parse(brokenString[5]);
		arenaIndex = int.Parse(brokenString[6]);
		difficulty = int.Parse(brokenString[7]);
		// Any value other than "1" reads as unpublished.
		published = brokenString[8] == "1" ? true : false;

		for(int i = 0; i < tileArray.GetLength(0); i ++)
		{
			for(int j = 0; j < tileArray.GetLength(1); j ++)
			{
				// The index i * size + j matches GenerateString's row order because the grid is
				// square. Layer is not stored, so every loaded tile is on layer 0.
				tileArray[i, j] = new ArenaTile ((ArenaTile.TileType)ReadTileValue(brokenString[9], i * tileArray.GetLength(0) + j, typeof(ArenaTile.TileType)),
					(ArenaTile.TileColor)ReadTileValue(brokenString[10], i * tileArray.GetLength(0) + j, typeof(ArenaTile.TileColor)), 
					0, 
					(ArenaTile.Direction)ReadTileValue(brokenString[11], i * tileArray.GetLength(0) + j, typeof(ArenaTile.Direction)));
			}
		}
	}

	private static int ReadTileValue (string data, int index, System.Type enumType)
	{
		// Encoding.ASCII turns a non-ASCII character into '?' (63), which becomes 30 and fails the
		// next check.
		int value = System.Text.Encoding.ASCII.GetBytes (data.Substring(index, 1)) [0] - 33;
		// Rejects any number with no matching member, such as a TileType above 12.
		if(!System.Enum.IsDefined(enumType, value))
		{
			throw new System.FormatException("Arena tile data contains an unknown value.");
		}
		return value;
	}

	public static string GetTitleFromString (string input)
	{
		string[] brokenString = input.Split(';');

		// Returns the name field without reading the rest of the string.
		return brokenString[1];
	}

	public static int GetArenaIndexFromString (string input)
	{
		string[] brokenString = input.Split(';');

		// Reads the index field with int.Parse, which throws if that field is not a number.
		return int.Parse(brokenString[6]);
	}
}
