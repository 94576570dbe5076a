using UnityEngine;

/// <summary>
/// Holds no logic; adding this component has no effect.
/// </summary>
public class DirtyHackDisableUSEADS : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
}
