/*
 * Builds eight medals in Start and, when AssignMedals runs at the end of a match, finds the top
 * player for each medal across every member of every team in Globals.gameManager. The medals are
 * then shuffled, and up to three that have a holder are copied into the static chosenMedals array.
 * Start must run before AssignMedals, because AssignMedals reads both arrays and indexes medals by
 * MedalType.
 */
using UnityEngine;

public class MedalManager : MonoBehaviour {

	/// <summary>
	/// The order of these values matches the indices used in Start, which AssignMedals relies on
	/// when it indexes medals with a MedalType cast to int.
	/// </summary>
	public enum MedalType
	{
		MOSTGOALS,
		MOSTCHECKS,
		
		MOSTOOPSIES,
		MOSTUSELESS,
		
		MOSTASSISTS,
		MOSTINTERCEPTIONS,
		
		MOSTDEATHS,
		LEASTDEATHS
	}
	
	public Texture2D mostGoalsTexture;
	public Texture2D mostChecksTexture;
	public Texture2D mostOopsiesTexture;
	public Texture2D mostUselessTexture;
	public Texture2D mostAssistsTexture;
	public Texture2D mostInterceptionsTexture;
	public Texture2D mostDeathsTexture;
	public Texture2D leastDeathsTexture;
	
	public Medal[] medals;
	
	/// <summary>
	/// Static, so the chosen medals remain readable after GameManager loads the MatchOver scene.
	/// </summary>
	public static Medal[] chosenMedals;
	
	void Start ()
	{
		medals = new Medal[8];
		
		medals[0] = new Medal(MedalType.MOSTGOALS, (string)LocalizationManager.gameTextHashTable["medals_sharpshooter"], mostGoalsTexture);
		medals[1] = new Medal(MedalType.MOSTCHECKS, (string)LocalizationManager.gameTextHashTable["medals_roughhouser"], mostChecksTexture);
		medals[2] = new Medal(MedalType.MOSTOOPSIES, (string)LocalizationManager.gameTextHashTable["medals_traitor"], mostOopsiesTexture); 
		medals[3] = new Medal(MedalType.MOSTUSELESS, (string)LocalizationManager.gameTextHashTable["medals_useless"], mostUselessTexture);
		medals[4] = new Medal(MedalType.MOSTASSISTS, (string)LocalizationManager.gameTextHashTable["medals_assistant"], mostAssistsTexture);
		medals[5] = new Medal(MedalType.MOSTINTERCEPTIONS, (string)LocalizationManager.gameTextHashTable["medals_shotblocker"], mostInterceptionsTexture);
		medals[6] = new Medal(MedalType.MOSTDEATHS, (string)LocalizationManager.gameTextHashTable["medals_sirDiesALot"], mostDeathsTexture);		
		medals[7] = new Medal(MedalType.LEASTDEATHS, (string)LocalizationManager.gameTextHashTable["medals_untouchable"], leastDeathsTexture);
		
		// Holds three slots; any slot not filled by AssignMedals stays null.
		chosenMedals = new Medal[3];
	}
	
	public void AssignMedals()
	{
			for(int t = 0; t < Globals.gameManager.teams.Count; t++)
			{
				for(int p = 0; p < Globals.gameManager.teams[t].members.Count; p++)
				{
					// A player only qualifies with a nonzero count, and the holder changes only on
					// a strictly greater count, so ties keep the earlier player: goals of 2, 2 and
					// 3 in that order leave the first player, then the third.
					if(Globals.gameManager.teams[t].members[p].playerData.goals > 0)
					{
						if(medals[(int)MedalType.MOSTGOALS].topPlayer == null)
						{
							medals[(int)MedalType.MOSTGOALS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.goals > medals[(int)MedalType.MOSTGOALS].topPlayer.goals)
						{
							medals[(int)MedalType.MOSTGOALS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
					}
					
					if(Globals.gameManager.teams[t].members[p].playerData.checks > 0)
					{
						if(medals[(int)MedalType.MOSTCHECKS].topPlayer == null)
						{
							medals[(int)MedalType.MOSTCHECKS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.checks > medals[(int)MedalType.MOSTCHECKS].topPlayer.checks)
						{
							medals[(int)MedalType.MOSTCHECKS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
					}
					
					if(Globals.gameManager.teams[t].members[p].playerData.selfGoals > 0)
					{
						if(medals[(int)MedalType.MOSTOOPSIES].topPlayer == null)
						{
							medals[(int)MedalType.MOSTOOPSIES].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.selfGoals > medals[(int)MedalType.MOSTOOPSIES].topPlayer.selfGoals)
						{
							medals[(int)MedalType.MOSTOOPSIES].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
					}
					
					if(Globals.gameManager.teams[t].members[p].playerData.assists > 0)
					{
						if(medals[(int)MedalType.MOSTASSISTS].topPlayer == null)
						{
							medals[(int)MedalType.MOSTASSISTS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.assists > medals[(int)MedalType.MOSTASSISTS].topPlayer.assists)
						{
							medals[(int)MedalType.MOSTASSISTS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
					}
					
					if(Globals.gameManager.teams[t].members[p].playerData.interceptions > 0)
					{
						if(medals[(int)MedalType.MOSTINTERCEPTIONS].topPlayer == null)
						{
							medals[(int)MedalType.MOSTINTERCEPTIONS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.interceptions > medals[(int)MedalType.MOSTINTERCEPTIONS].topPlayer.interceptions)
						{
							medals[(int)MedalType.MOSTINTERCEPTIONS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
					}
					
					if(Globals.gameManager.teams[t].members[p].playerData.deaths > 0)
					{
						if(medals[(int)MedalType.MOSTDEATHS].topPlayer == null)
						{
							medals[(int)MedalType.MOSTDEATHS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.deaths > medals[(int)MedalType.MOSTDEATHS].topPlayer.deaths)
						{
							medals[(int)MedalType.MOSTDEATHS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
					}
						// Least deaths is only awarded if at least one player died; the lowest
						// count wins, and on a tie the earlier player keeps the medal.
						bool someoneDied = false;
						
						for(int t2 = 0; t2 < Globals.gameManager.teams.Count; t2++)
						{
							for(int p2 = 0; p2 < Globals.gameManager.teams[t2].members.Count; p2++)
							{
								if(Globals.gameManager.teams[t2].members[p2].playerData.deaths > 0)
								{
									someoneDied = true;
								}
							}
						}
						
						if(someoneDied)
						{
						if(medals[(int)MedalType.LEASTDEATHS].topPlayer == null)
						{
							medals[(int)MedalType.LEASTDEATHS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						else if(Globals.gameManager.teams[t].members[p].playerData.deaths < medals[(int)MedalType.LEASTDEATHS].topPlayer.deaths)
						{
							medals[(int)MedalType.LEASTDEATHS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
						}
						}
					
					// A player who held the useless medal but has goals loses it.
					if(medals[(int)MedalType.MOSTUSELESS].topPlayer != null && medals[(int)MedalType.MOSTUSELESS].topPlayer.goals > 0)
					{
						medals[(int)MedalType.MOSTUSELESS].topPlayer = null;
					}
					
					// A candidate has no goals, no more checks than any other player (ties
					// allowed), and does not hold the assists or interceptions medal as decided so
					// far; a later qualifying player replaces an earlier one.
					if(Globals.gameManager.teams[t].members[p].playerData.goals == 0)
					{
						bool fewestChecks = true;
						
						for(int t2 = 0; t2 < Globals.gameManager.teams.Count; t2++)
						{
							for(int p2 = 0; p2 < Globals.gameManager.teams[t2].members.Count; p2++)
							{
								if(Globals.gameManager.teams[t2].members[p2].playerData.checks < Globals.gameManager.teams[t].members[p].playerData.checks)
								{
									fewestChecks = false;
								}
							}
						}
						
						if(fewestChecks)
						{
							bool noOtherMedal = true;
							
							if(medals[(int)MedalType.MOSTASSISTS].topPlayer != null && medals[(int)MedalType.MOSTASSISTS].topPlayer == Globals.gameManager.teams[t].members[p].playerData)
							{
								noOtherMedal = false;
							}
							
							if(medals[(int)MedalType.MOSTINTERCEPTIONS].topPlayer != null && medals[(int)MedalType.MOSTINTERCEPTIONS].topPlayer == Globals.gameManager.teams[t].members[p].playerData)
							{
								noOtherMedal = false;
							}
							
							if(noOtherMedal)
							{
								medals[(int)MedalType.MOSTUSELESS].topPlayer = Globals.gameManager.teams[t].members[p].playerData;
							}
						}
					}
				}
			}
		
		// Twenty random swaps shuffle the medals; when both picks are equal a swap changes
		// nothing. After this the array order no longer matches MedalType.
		for(int i = 0; i < 20; i++)
		{
			int rand1 = Random.Range(0, medals.Length);
			int rand2 = Random.Range(0, medals.Length);
			Medal tempMedal = null;
			
			tempMedal = medals[rand1];
			medals[rand1] = medals[rand2];
			medals[rand2] = tempMedal;
		}
		
		int chosenCount = 0;
		
		// Walks the shuffled order and takes the first medals that have a holder until all three
		// slots are filled.
		for(int m = 0; m < medals.Length; m++)
		{
			if(chosenCount < chosenMedals.Length)
			{	
				if(medals[m].topPlayer != null)
				{
					chosenMedals[chosenCount] = medals[m];
					
					chosenCount++;
				}
			}
		}
	}
}
