/*
 * Registers its transform as a spawn-blocked area while enabled, and removes its renderer at start
 * so the area box is not drawn.
 */
using UnityEngine;

public class AreaBlockedForSpawn : MonoBehaviour {

	void Start () {
        if (GetComponent<Renderer>()) Destroy(GetComponent<Renderer>());
	}
    void OnEnable() {
        StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn.Add(transform);
        Debug.Log("Add");
    }
    void OnDisable() {
        StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn.Remove(transform);
        Debug.Log("Remove");
    }
}
