using UnityEngine;

/// <summary>
/// Applies sorting settings once at Start; the layer name is set last, so it overrides the numeric
/// layer ID.
/// </summary>
public class LabelUpUi : MLabel {
	public string sortingLayerName;
	public int order=3;
	public int layer=3;


	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().sortingOrder=order;
		GetComponent<MeshRenderer>().sortingLayerID=layer;
		GetComponent<MeshRenderer>().sortingLayerName=sortingLayerName;
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
