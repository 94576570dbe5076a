/*
 * Empty MonoBehaviour with an explicit constructor and no behavior.
 */
using UnityEngine;

public class RateScript : MonoBehaviour {
	public RateScript() {
		
	}
}
