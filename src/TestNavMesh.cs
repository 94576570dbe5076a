/*
 * Debug view of road paths: every 3 seconds it recomputes the route from _car to _targetPos. It
 * replaces the previously drawn spheres with one sphere per path point, parented under this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestNavMesh : MonoBehaviour {
    public Transform _targetPos;
    public Transform _car;
    List<GameObject> pimitives = new List<GameObject>();
	
	void Start () {
        InvokeRepeating("Work", 0, 3);
	}
	

    private void Work() {
        Vector3[] path = new Vector3[0];
        // The out array is always assigned, so a failed route draws nothing.
        StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_car, _targetPos.position, out path);
        ClearPrimitives();
        foreach (var item in path)
	    {
            CreatePrimitive(item);
	    }
    }
    private void ClearPrimitives() {
        foreach (var item in pimitives) {
            Destroy(item);
        }
        pimitives.Clear();
    }
    private void CreatePrimitive(Vector3 pos) {
        GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        pimitives.Add(sphere);
        sphere.transform.SetParent(transform);
        sphere.transform.position = pos;
    }

    private void Update() {
    }
}
