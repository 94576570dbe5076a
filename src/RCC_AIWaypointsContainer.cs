/*
 * Holds a public, inspector-editable list of waypoint transforms on one scene object.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("ValvoLor Games/Realistic Car Controller/AI/Waypoints Container")]
public class RCC_AIWaypointsContainer : MonoBehaviour {

	/// <summary>
	/// Waypoints.
	/// </summary>
	public List<Transform> waypoints = new List<Transform>();
	 
}
