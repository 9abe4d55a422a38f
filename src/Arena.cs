/*
 * Holds per-arena scene data (pathfinding, goal and goalie nodes, spawn points, camera framing,
 * tint, display text) and links each goal to the team it counts against. Initialize needs
 * Globals.gameManager.teams to hold at least two entries before it runs.
 */
using UnityEngine;

public class Arena : MonoBehaviour
{
	public string arenaName;
	public string arenaNameKey;
	
	public PathfindingManager pathfindingManager;
	public GameObject[] goalNodes;
	public GameObject[] goalieNodes;
	public GameObject[] spawnPoints;
	
	public GameObject goals0Parent;
	public GameObject goals1Parent;
	
	public float cameraZoom;
	public Vector2 cameraOffset;
	
	public Color tint;
	
	public GameObject spikes;
	
	public string tagline;
	public string difficulty;
	public string reccomendedPlayers;
	
	public void Initialize(){
				
		// Each child of goals0Parent with a Goal gets teams[1] as otherTeam and is initialized,
		// while a child with only a ShootoutGoal gets teams[0] instead. Children with neither
		// component are skipped.
		for(int i=0;i<goals0Parent.transform.childCount;i++){
			if(goals0Parent.transform.GetChild(i).GetComponent<Goal>()){
				goals0Parent.transform.GetChild(i).GetComponent<Goal>().otherTeam = Globals.gameManager.teams[1];
				goals0Parent.transform.GetChild(i).GetComponent<Goal>().Initialize();
			}else if(goals0Parent.transform.GetChild(i).GetComponent<ShootoutGoal>()){
				goals0Parent.transform.GetChild(i).GetComponent<ShootoutGoal>().otherTeam = Globals.gameManager.teams[0];
			}
		}
		
		// Mirrors the loop above with the team indices swapped.
		for(int i=0;i<goals1Parent.transform.childCount;i++){
			if(goals1Parent.transform.GetChild(i).GetComponent<Goal>()){
				goals1Parent.transform.GetChild(i).GetComponent<Goal>().otherTeam = Globals.gameManager.teams[0];
				goals1Parent.transform.GetChild(i).GetComponent<Goal>().Initialize();
			}else if(goals1Parent.transform.GetChild(i).GetComponent<ShootoutGoal>()){
				goals1Parent.transform.GetChild(i).GetComponent<ShootoutGoal>().otherTeam = Globals.gameManager.teams[1];
			}
		}
	}
}
