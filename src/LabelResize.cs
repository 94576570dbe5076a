/*
 * Keeps the object's x at 0.15 units per character of its MLabel text, plus the parent's x, plus
 * 0.6. It moves only when the text length changes.
 */
using UnityEngine;

public class LabelResize : MonoBehaviour {
	private int size;
	// Use this for initialization
	void Start () {
	
		if(size!=GetComponent<MLabel> ().text.Length){
			size=GetComponent<MLabel> ().text.Length;

			Vector3 ke=transform.position;


			// For example, 10 characters with the parent at x=2 give 1.5+2+0.6 = 4.1.
			ke.x=0.15f*size+transform.parent.transform.position.x+0.6f;
			
			transform.position=ke;
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 ke=transform.position;
		
		
		ke.x=0.15f*size+transform.parent.transform.position.x+0.6f;
		
		
		
		if(size!=GetComponent<MLabel> ().text.Length){
			size=GetComponent<MLabel> ().text.Length;
			


			ke.x=0.15f*size+transform.parent.transform.position.x+0.6f;
			
			transform.position=ke;
			
		}
	}
}
