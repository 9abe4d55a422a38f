/*
 * Collects quads and triangles into vertex, index, normal and UV lists, then turns them into one
 * Mesh with a submesh per renderer material. InitializeData must run first: it colours the
 * materials from the CustomArenaSpawner's tileColors and sizes submeshIndices to the material
 * count. AddQuad and AddTriangle then append geometry and also record each index under the submesh
 * of the given material index. CreateFinalMesh uploads the result to the MeshFilter and empties
 * the geometry lists. numTriangles and submeshIndices are reset only by InitializeData.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshBuilder : MonoBehaviour 
{
    public List<Vector3> vertices = new List<Vector3>();
    public List<int> triangles = new List<int>();
    public List<Vector3> normals = new List<Vector3>();
    public List<Vector2> UVs = new List<Vector2>();
    /// <summary>
    /// Despite its name, it counts the vertices added so far, which makes it the base index for the
    /// next primitive's indices.
    /// </summary>
    public int numTriangles;
    /// <summary>
    /// One index list per material; the initial four slots hold null lists until InitializeData
    /// replaces the array.
    /// </summary>
    public List<int>[] submeshIndices = new List<int>[4];

    /// <summary>
    /// The mesh from the last CreateFinalMesh call, kept so the next build can destroy it.
    /// </summary>
    Mesh mesh;

    /// <summary>
    /// Splits the quad into triangles 0-1-2 and 2-3-0, so the four points must be given in order
    /// around the edge. Example: with numTriangles at 8, indices 8,9,10 and 10,11,8 go into both
    /// index lists, and numTriangles becomes 12.
    /// </summary>
    public void AddQuad(Vector3 point1, Vector3 point2, Vector3 point3, Vector3 point4, Vector3 normal, Vector3 UVDirection, int materialIndex = 0)
    {
        int subMesh = materialIndex;

        vertices.Add(point1);
        vertices.Add(point2);
        vertices.Add(point3);
        vertices.Add(point4);
        
        triangles.Add(numTriangles + 0);
		triangles.Add(numTriangles + 1);
		triangles.Add(numTriangles + 2);

		triangles.Add(numTriangles + 2);
		triangles.Add(numTriangles + 3);
		triangles.Add(numTriangles + 0);

        // materialIndex must be below the length of submeshIndices, or this indexing throws.
        submeshIndices[subMesh].Add(numTriangles + 0);
        submeshIndices[subMesh].Add(numTriangles + 1);
        submeshIndices[subMesh].Add(numTriangles + 2);
        submeshIndices[subMesh].Add(numTriangles + 2);
        submeshIndices[subMesh].Add(numTriangles + 3);
        submeshIndices[subMesh].Add(numTriangles + 0);

        // Giving all four vertices one normal makes a flat face; CreateFinalMesh later
        // recalculates normals.
        normals.Add(normal);
        normals.Add(normal);
        normals.Add(normal);
        normals.Add(normal);

        // UVs matching the direction of the normal
        if(UVDirection == Vector3.up || UVDirection == Vector3.down)
        {
            // Planar projection: Y-facing quads take x,z as UV, X-facing take z,y and Z-facing
            // take x,y, so one UV unit spans one mesh unit. A UVDirection other than the six exact
            // axis vectors adds no UVs, which leaves the UV list shorter than the vertex list.
            UVs.Add(new Vector2(point1.x, point1.z));
            UVs.Add(new Vector2(point2.x, point2.z));
            UVs.Add(new Vector2(point3.x, point3.z));
            UVs.Add(new Vector2(point4.x, point4.z));
        }
        else if(UVDirection == Vector3.left || UVDirection == Vector3.right)
        {
            UVs.Add(new Vector2(point1.z, point1.y));
            UVs.Add(new Vector2(point2.z, point2.y));
            UVs.Add(new Vector2(point3.z, point3.y));
            UVs.Add(new Vector2(point4.z, point4.y));
        }
        else if(UVDirection == Vector3.forward || UVDirection == Vector3.back)
        {
            UVs.Add(new Vector2(point1.x, point1.y));
            UVs.Add(new Vector2(point2.x, point2.y));
            UVs.Add(new Vector2(point3.x, point3.y));
            UVs.Add(new Vector2(point4.x, point4.y));
        }

        numTriangles = numTriangles + 4;
    }

    /// <summary>
    /// Works like AddQuad but for a single triangle, and moves numTriangles on by three.
    /// </summary>
    public void AddTriangle(Vector3 point1, Vector3 point2, Vector3 point3, Vector3 normal, Vector3 UVDirection, int materialIndex = 0)
    {
        int subMesh = materialIndex;

        vertices.Add(point1);
        vertices.Add(point2);
        vertices.Add(point3);
        
        triangles.Add(numTriangles + 0);
		triangles.Add(numTriangles + 1);
		triangles.Add(numTriangles + 2);

        submeshIndices[subMesh].Add(numTriangles + 0);
        submeshIndices[subMesh].Add(numTriangles + 1);
        submeshIndices[subMesh].Add(numTriangles + 2);

        normals.Add(normal);
        normals.Add(normal);
        normals.Add(normal);

        // UVs matching the direction of the normal
        if(UVDirection == Vector3.up || UVDirection == Vector3.down)
        {
            UVs.Add(new Vector2(point1.x, point1.z));
            UVs.Add(new Vector2(point2.x, point2.z));
            UVs.Add(new Vector2(point3.x, point3.z));
        }
        else if(UVDirection == Vector3.left || UVDirection == Vector3.right)
        {
            UVs.Add(new Vector2(point1.z, point1.y));
            UVs.Add(new Vector2(point2.z, point2.y));
            UVs.Add(new Vector2(point3.z, point3.y));
        }
        else if(UVDirection == Vector3.forward || UVDirection == Vector3.back)
        {
            UVs.Add(new Vector2(point1.x, point1.y));
            UVs.Add(new Vector2(point2.x, point2.y));
            UVs.Add(new Vector2(point3.x, point3.y));
        }

        numTriangles = numTriangles + 3;
    }

    /// <summary>
    /// Must run before any Add call. The first twelve materials take tileColors directly. Material
    /// 12 and later reuse tileColors[i - 12] blended 25% toward black, so material 15 gets
    /// tileColors[3] at 75% brightness.
    /// </summary>
    public void InitializeData()
    {
        // Assign color to materials
        for(int i = 0; i < GetComponent<Renderer>().materials.Length; i++)
        {
            if(i < 12)
            {
                GetComponent<Renderer>().materials[i].color = GetComponent<CustomArenaSpawner>().tileColors[i];
            }
            else
            {
                GetComponent<Renderer>().materials[i].color = Color.Lerp(GetComponent<CustomArenaSpawner>().tileColors[i - 12], Color.black, 0.25f);
            }
        }

        vertices = new List<Vector3>();
        triangles = new List<int>();
        normals = new List<Vector3>();
        UVs = new List<Vector2>();

        numTriangles = 0;

        // One index list per material, each starting empty.
        submeshIndices = new List<int>[GetComponent<Renderer>().materials.Length];
        
        for(int i = 0; i < submeshIndices.Length; i++)
        {
            submeshIndices[i] = new List<int>();
        }
    }

    /// <summary>
    /// Swaps the previous mesh for one built from the collected lists, then clears those lists.
    /// </summary>
    public void CreateFinalMesh()
    {
        // The mesh of an earlier build is released before it is replaced.
        if (mesh != null)
        {
            Destroy(mesh);
        }
        mesh = new Mesh();
        mesh.name = "LevelMesh";
        mesh.Clear();

        // Vertices are set before triangles, because Unity rejects indices beyond the current
        // vertex count.
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = UVs.ToArray();
        mesh.normals = normals.ToArray();
        // Once the count is set, SetTriangles gives each material's list to submesh i, so submesh
        // 0 holds only material 0's indices rather than the full triangles list.
        mesh.subMeshCount = GetComponent<Renderer>().materials.Length;

        for(int i = 0; i < submeshIndices.Length; i++)
        {
            mesh.SetTriangles(submeshIndices[i].ToArray(), i);
        }

        mesh.Optimize();
        // The recalculated normals replace the per-face normals passed to the Add methods.
        mesh.RecalculateNormals();

        GetComponent<MeshFilter>().mesh = mesh;

        vertices = new List<Vector3>();
        triangles = new List<int>();
        normals = new List<Vector3>();
        UVs = new List<Vector2>();
    }
}
