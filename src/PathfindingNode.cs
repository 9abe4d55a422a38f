/*
 * A graph vertex that also holds its per-search state for PathfindingManager; any mesh on it is
 * hidden at start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathfindingNode : MonoBehaviour {
    public List<PathfindingConnection> localConnections;
    public float tentativeDistance;
    public PathfindingNode previousNode;
    public float nodeWeighting;
    public bool visited;
    
    void Start(){
        if(GetComponent<MeshRenderer>()){
            GetComponent<Renderer>().enabled = false;
        }
    }
}
