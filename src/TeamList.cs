/*
 * Builds the team roster text once at start: a localized color heading for team 0 and its player
 * names, a blank line, then the same for team 1. AI players' names are indented by four spaces,
 * and a robot head prefab is spawned beside each of their lines. Players whose team is neither 0
 * nor 1 are left out.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamList : MonoBehaviour
{
	public TextMesh shadow;

	/// <summary>
	/// Parallel lists, where index i of an AI list tells whether the name at index i of the
	/// matching name list belongs to an AI player.
	/// </summary>
	private List<string> blueTeam;
	private List<string> redTeam;
	private List<bool> blueTeamAI;
	private List<bool> redTeamAI;

	public GameObject robotHeadPrefab;
	
	void Start()
	{
		blueTeam = new List<string>();
		redTeam = new List<string>();
		blueTeamAI = new List<bool>();
		redTeamAI = new List<bool>();
		
		foreach( PlayerData player in PlayerSelectionManager_V2.players )
		{
			if( player.team == 0 )
			{
				if( player.AI )
				{
					blueTeam.Add( "    " + player.account.name );
					blueTeamAI.Add( true );
				}
				else
				{
					blueTeam.Add( player.account.name );
					blueTeamAI.Add( false );
				}
			}
			else if( player.team == 1 )
			{
				if( player.AI )
				{
					redTeam.Add( "    " + player.account.name );
					redTeamAI.Add( true );
				}
				else
				{
					redTeam.Add( player.account.name );
					redTeamAI.Add( false );
				}
			}
		}

		// Counts name lines so that each robot head lines up with its row of text.
		int lineCount = 0;

		// The heading key is color_ followed by the lowercased color name, so a color string "Red"
		// looks up "color_red".
		string blueTeamColorName = (string)LocalizationManager.gameTextHashTable["color_" + ( ColorManager.GetColorString( ColorManager.team1Color ).ToLower() )];
		// Appended with +=, so any text already on the TextMesh stays above the roster.
		GetComponent<TextMesh>().text += "\n<color=#FFFFFFFF>" + blueTeamColorName + ":</color>\n";
		shadow.text = string.Empty;
		for( int i = 0; i < blueTeam.Count; i++ )
		{
			GetComponent<TextMesh>().text += blueTeam[i] + "\n";
			if( blueTeamAI[i] )
			{
				// Heads start 1.225 units below this object and drop 0.43 per line, e.g. lineCount
				// 2 gives a y offset of -2.085.
				Instantiate( robotHeadPrefab, transform.position + new Vector3( 0.225f, -( lineCount * 0.43f ) - 1.225f, 0 ), Quaternion.identity );
			}
			lineCount++;
		}

		GetComponent<TextMesh>().text += "\n";
		// Two extra lines, the blank separator and the second heading, keep head offsets aligned
		// with the team 1 names.
		lineCount += 2;
		string redTeamColorName = (string)LocalizationManager.gameTextHashTable["color_" + ( ColorManager.GetColorString( ColorManager.team2Color ).ToLower() )];
		GetComponent<TextMesh>().text += "<color=#FFFFFFFF>" + redTeamColorName + ":</color>\n";
		shadow.text = string.Empty;
		for( int i = 0; i < redTeam.Count; i++ )
		{
			GetComponent<TextMesh>().text += redTeam[i] + "\n";
			if( redTeamAI[i] )
			{
				Instantiate( robotHeadPrefab, transform.position + new Vector3( 0.225f, -( lineCount * 0.43f ) - 1.225f, 0 ), Quaternion.identity );
			}
			lineCount++;
		}
	}
}
