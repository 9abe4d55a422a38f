/*
 * One-way edge from nodeA to nodeB. Its cost is the x–y distance between the two nodes plus
 * nodeB's weighting as read at construction. For example, nodes 3 apart with a target weighting of
 * 2 give a cost of 5.
 */
using UnityEngine;

public class PathfindingConnection {
    public PathfindingNode nodeA;
    public PathfindingNode nodeB;
    public float connectionDistance;
    public bool connectionBlocked;

    public PathfindingConnection(PathfindingNode nodeA_, PathfindingNode nodeB_){
        nodeA = nodeA_;
        nodeB = nodeB_;
        
        connectionDistance = Vector2.Distance(new Vector2(nodeA_.gameObject.transform.position.x,nodeA_.gameObject.transform.position.y),new Vector2(nodeB_.gameObject.transform.position.x,nodeB_.gameObject.transform.position.y)) + nodeB_.nodeWeighting;
    }
}
