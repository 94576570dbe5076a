using UnityEngine;

public class ResetPosition : MonoBehaviour {
	private RectTransform rect;
	// Use this for initialization
	void Start () {
		// Snaps the RectTransform to its anchor once at Start.
		rect = GetComponent<RectTransform>();
		rect.anchoredPosition=new Vector2(0,0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
