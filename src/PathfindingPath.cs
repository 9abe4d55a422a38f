/*
 * A search result: the nodes in order from start to end and their summed distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathfindingPath {
    public List<PathfindingNode> nodes;
    public float totalPathDistance;
}
