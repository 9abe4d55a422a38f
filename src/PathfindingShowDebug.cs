/*
 * When showDebug is on, draws each edge of the PathfindingManager on this object as a green gizmo
 * line, once a graph has been built.
 */
using UnityEngine;

public class PathfindingShowDebug : MonoBehaviour {
    public bool showDebug;
    
    void OnDrawGizmos(){
	    if(!showDebug){
	        return;
	    }
	    Gizmos.color = Color.green;
	    
	    if(GetComponent<PathfindingManager>().connections != null){
	        foreach(PathfindingConnection connection in GetComponent<PathfindingManager>().connections){
	            Gizmos.DrawLine(connection.nodeA.transform.position,connection.nodeB.transform.position);
	        }
	    }	    
    }
}
