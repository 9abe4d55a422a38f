/*
 * Builds a navigation graph over this object's PathfindingNode children and runs a Dijkstra-style
 * search on it. CalculatePathfindingMesh links each ordered pair of children that has clear line
 * of sight and a cost below maxDistance. CalculatePath calls ResetNodes, then repeatedly asks
 * FindNextClosestConnection for the cheapest edge leaving the settled set and settles its target
 * with VisitNode, until the end node is settled. The position overloads first snap each point to a
 * node with FindClosestNodeTo. Search state lives on the nodes themselves and in visitedNodes, so
 * one search must finish before the next one starts.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PathfindingManager : MonoBehaviour {
    /// <summary>
    /// While this is set, Update rebuilds the graph every frame; because of ExecuteInEditMode that
    /// also happens in the editor.
    /// </summary>
    public bool calculate;
    
    /// <summary>
    /// Every edge in the graph, rebuilt from scratch by CalculatePathfindingMesh and drawn by
    /// PathfindingShowDebug.
    /// </summary>
    public List<PathfindingConnection> connections;
    /// <summary>
    /// Nodes settled in the current search, in the order they were settled;
    /// FindNextClosestConnection scans only the edges of these nodes.
    /// </summary>
    public List<PathfindingNode> visitedNodes;
    
    /// <summary>
    /// An edge is kept only if its cost, meaning distance plus target weighting, is below this
    /// value.
    /// </summary>
    public float maxDistance = 1;
	
	public GameObject debugStart;
	public GameObject debugEnd;
	
    /// <summary>
    /// Each ordered pair of distinct children is tested, so n nodes need n(n-1) linecasts. Because
    /// the cost includes the target's weighting, the edge A→B can be kept while B→A is dropped.
    /// </summary>
    public void CalculatePathfindingMesh(int layerMask){
        connections = new List<PathfindingConnection>();
	    foreach(Transform transform_A in transform){
	        // Each node's edge list is replaced, which discards edges from an earlier build; every
	        // child needs a PathfindingNode component here.
	        transform_A.GetComponent<PathfindingNode>().localConnections = new List<PathfindingConnection>();
	        foreach(Transform transform_B in transform){
	            if(transform_A != transform_B){
	                RaycastHit2D raycast = Physics2D.Linecast(transform_A.position,transform_B.position,layerMask);
	                // No hit on the mask means nothing on those layers lies between the two nodes.
	                if(!raycast){
	                    PathfindingConnection connection = new PathfindingConnection(transform_A.gameObject.GetComponent<PathfindingNode>(),transform_B.gameObject.GetComponent<PathfindingNode>());
	                    if(connection.connectionDistance < maxDistance){
	                        connections.Add(connection);
	                        transform_A.GetComponent<PathfindingNode>().localConnections.Add(connection);
	                    }
	                }
	            }
	        }
	    }
    }
	
    /// <summary>
    /// Must run before each search: it gives every child infinite distance, no parent and the
    /// unvisited state, and it empties the settled list.
    /// </summary>
    public void ResetNodes(){
	    foreach(Transform transform_A in transform){
	        transform_A.GetComponent<PathfindingNode>().tentativeDistance = Mathf.Infinity;
	        transform_A.GetComponent<PathfindingNode>().previousNode = null;
	        transform_A.GetComponent<PathfindingNode>().visited = false;
	    }
	    visitedNodes = new List<PathfindingNode>();
    }
    
    /// <summary>
    /// Settles node with the given parent, then lowers the tentative distance of each unblocked,
    /// unsettled neighbour when going through node is cheaper. For example, a node at 2 with a
    /// cost-3 edge to a neighbour at 6 lowers that neighbour to 5.
    /// </summary>
    public void VisitNode(PathfindingNode node,PathfindingNode previousNode){
	    visitedNodes.Add(node);
	    node.visited = true;
	    node.previousNode = previousNode;
	    
	    foreach(PathfindingConnection localConnection in node.localConnections){
	        if(!localConnection.connectionBlocked && !visitedNodes.Contains(localConnection.nodeB)){
	            float tempTentativeDistance = node.tentativeDistance + localConnection.connectionDistance;
	            if(tempTentativeDistance < localConnection.nodeB.tentativeDistance){
	                localConnection.nodeB.tentativeDistance = tempTentativeDistance;
	            }
	        }
	    }
    }
    
    /// <summary>
    /// Scans every edge leaving every settled node, a linear search in place of a priority queue,
    /// for the one with the lowest cost through it.
    /// Returns null when no unblocked edge reaches an unvisited node.
    /// </summary>
    public PathfindingConnection FindNextClosestConnection(){
	    float shortestDistance = Mathf.Infinity;
	    PathfindingConnection shortestConnection = null;
	    foreach(PathfindingNode node in visitedNodes){
	        foreach(PathfindingConnection localConnection in node.localConnections){
	            // Blocked edges are skipped here, as VisitNode relaxes no distance across them.
	            if(!localConnection.connectionBlocked && !localConnection.nodeB.visited && node.tentativeDistance + localConnection.connectionDistance < shortestDistance){
	                shortestDistance = node.tentativeDistance + localConnection.connectionDistance;
	                shortestConnection = localConnection;
	            }
	        }
	    }
	    return shortestConnection;
    }
	
    /// <summary>
    /// Returns the start-to-end node list, or null when the end is null, no reachable edge remains
    /// or the end is never settled.
    /// </summary>
    public PathfindingPath CalculatePath(PathfindingNode startNode,PathfindingNode endNode){
	    ResetNodes();
		PathfindingPath finalPath = new PathfindingPath();
		
		/*first, we check to see if the two positions have a direct connection to each other */
		foreach (PathfindingConnection localConnection in startNode.localConnections)
		{
			if ((localConnection.nodeB == endNode) && (localConnection.connectionBlocked == false))
			{
				/* this means the two nodes have a direct connection to each other.
				we can bypass the rest of pathfinding and return this path. everything below
				can be ignored */
				List<PathfindingNode> tempList = new List<PathfindingNode>();
				tempList.Add(startNode);
				tempList.Add(endNode);
				finalPath.nodes = tempList;
				return finalPath;
			}
		}
		
	    // A start distance of 0 makes its edges the first candidates, and settling it with a null
	    // parent marks where the backward trace stops.
	    startNode.tentativeDistance = 0;
	    VisitNode(startNode,null);
	    
	    if(endNode == null){
	        print("No target node found.");
	        return null;
	    }
	    
	    int x = 0;
	    
	    // Each pass settles exactly one new node along the cheapest edge out of the settled set,
	    // so at most 1000 nodes are settled.
	    while(!endNode.visited && x < 1000){
		    x++;
	        PathfindingConnection connection = FindNextClosestConnection();
	        if(connection != null){
	            if(connection.nodeA != null && connection.nodeB != null){
	                // The parent is set to the settled end of the chosen edge, the cheapest way
	                // into the new node.
	                VisitNode(connection.nodeB,connection.nodeA);
	            }
	        }else{
	            print("Pathfinding stuck!");
	            x = 1000;
	            return null;
	        }
	    }
	    
	    if(endNode.visited){
	        //TracePathBackwards
	        List<PathfindingNode> backwardsPathList = new List<PathfindingNode>();
	        backwardsPathList.Add(endNode);
	        int count = 0;
	        // Follows previousNode links from the end back to the start; every settled node except
	        // the start received its parent when it was visited.
	        while(backwardsPathList[backwardsPathList.Count-1] != startNode && count < 1000){
	            backwardsPathList.Add(backwardsPathList[backwardsPathList.Count-1].previousNode);
	        }
	        // The start is already last after the walk, so the reversed list begins with it.
	        backwardsPathList.Reverse();
	        finalPath.nodes = backwardsPathList;
	        
	        // The total is the sum of ExtraMath.ManhattanDistance2D between consecutive node
	        // positions, not the search's edge costs, so node weightings are not included.
	        finalPath.totalPathDistance = 0;
	        for(int i=0;i<backwardsPathList.Count-1;i++){
	            finalPath.totalPathDistance += ExtraMath.ManhattanDistance2D(backwardsPathList[i].transform.position,backwardsPathList[i+1].transform.position);
	        }
	        
	        return finalPath;
	    }else{
	        return null;
	    }
    }
    
    /// <summary>
    /// Snaps both objects' positions to nodes with FindClosestNodeTo, then searches between those
    /// nodes.
    /// </summary>
    public PathfindingPath CalculatePath(GameObject startNode,GameObject endNode,bool checkLinecast = true){
	    return CalculatePath(FindClosestNodeTo(startNode.transform.position,checkLinecast),FindClosestNodeTo(endNode.transform.position,checkLinecast));
    }
    
    /// <summary>
    /// Same as the GameObject overload, but takes raw positions.
    /// </summary>
    public PathfindingPath CalculatePath(Vector3 startNode,Vector3 endNode,bool checkLinecast = true){
	    return CalculatePath(FindClosestNodeTo(startNode,checkLinecast),FindClosestNodeTo(endNode,checkLinecast));
    }
    
    /// <summary>
    /// Sum of the absolute x and y differences; for example, (0,0) and (3,-4) give 7. Vector3
    /// arguments convert implicitly and lose their z.
    /// </summary>
    public float ManhattanDistance(Vector2 point1,Vector2 point2){
	    float x = Mathf.Abs(point1.x - point2.x);
	    float y = Mathf.Abs(point1.y - point2.y);
	    return x + y;
    }
    
    /// <summary>
    /// Picks the nearest child by straight-line distance among those within Manhattan distance 25
    /// of the position and, when checkLinecast is true, not blocked by walls, spikes or
    /// forcefields.
    /// </summary>
    public PathfindingNode FindClosestNodeTo(Vector3 position,bool checkLinecast){
	    float closestDistance = Mathf.Infinity;
	    PathfindingNode closestNode = null;
	    
	    foreach(Transform transform_A in transform){
	        if(ManhattanDistance(transform_A.position,position) < 25){
		        int layerMask = (1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("Spike") | (1 << LayerMask.NameToLayer("Forcefield")));
		        RaycastHit2D raycast = Physics2D.Linecast(position,transform_A.position,layerMask);
		        if(!raycast || !checkLinecast){
		            float tempDistance = Vector2.Distance(transform_A.position,position);
		            if(tempDistance < closestDistance){
			            closestDistance = tempDistance;
			            closestNode = transform_A.GetComponent<PathfindingNode>();
		            }
		        }
		    }
	    }
	    
	    // If no child qualifies, falls back to the Manhattan-nearest child overall, ignoring both
	    // line of sight and range; the result is null only when there are no children.
	    if(closestNode == null){
	        closestDistance = Mathf.Infinity;
	        foreach(Transform transform_A in transform){
	            float distance = ManhattanDistance(transform_A.position,position);
	            if(distance < closestDistance){
		            closestDistance = distance;
		            closestNode = transform_A.GetComponent<PathfindingNode>();
		        }
	        }
	    }
	    
	    return closestNode;
    }
	
    /// <summary>
    /// While calculate is set, this costs a full n(n-1) linecast rebuild every frame.
    /// </summary>
    void Update(){
	    
	    if(calculate){
	        CalculatePathfindingMesh((1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("Spike")) | (1 << LayerMask.NameToLayer("Forcefield")));
	    }
    }
}
