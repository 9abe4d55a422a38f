/*
 * Holds per-team match data: score, members, goal markers and spawn points.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamData : MonoBehaviour 
{
    public Material teamMaterial;
    public GameObject spawnPoints;
    public int score;
    public List<BallData> members;
    public GameObject goalText;
    public GameObject goalNode, otherGoalNode;
    public GameObject goalieNodes;
    public TeamColor teamColor;
    public bool wonMatch;

    /// <summary>
    /// Picks a child of spawnPoints at random. The int form of Random.Range excludes its maximum,
    /// giving 0 to childCount-1, so spawnPoints needs at least one child.
    /// </summary>
    public GameObject GetRandomSpawnPoint()
    {
        return spawnPoints.transform.GetChild(Random.Range(0, spawnPoints.transform.childCount)).gameObject;
    }
}
