/*
 * Empty component; WaypointPlacer logs how many scene objects carry it.
 */
using UnityEngine;

public class Peshehod_mark : MonoBehaviour {
}
