/*
 * Builds a one-triangle mesh at start, moves the object to the world origin and gives the mesh to
 * its MeshFilter.
 */
using UnityEngine;

public class MyTestMesh : MonoBehaviour {
    // Use this for initialization
    void Start () 
    {

        Vector3[] newVertices = new Vector3[3];
        newVertices[0] = new Vector3(-1f,1f,0f);
        newVertices[1] = new Vector3(1f,1f,0f);
        newVertices[2] = new Vector3(-2f,-1f,0f);

        // The UVs map the three corners to the texture's top-left, top-right and bottom-left.
        Vector2[] newUV = new Vector2[3];
        newUV[0] = new Vector2 (0, 1);
        newUV[1] = new Vector2 (1, 1);
        newUV[2] = new Vector2 (0, 0);

        // The order 0,1,2 runs clockwise seen from negative z, which Unity renders as the front
        // face.
        int[] newTriangles = new int[3] { 0, 1, 2 };

        Mesh mesh = new Mesh();
        mesh.vertices = newVertices;
        mesh.uv = newUV;
        mesh.triangles = newTriangles;


        transform.position=Vector3.zero;
        GetComponent<MeshFilter>().mesh = mesh;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
