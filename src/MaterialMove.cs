/*
 * Scrolls the arrow material's texture upward by one unit per second of physics time and wraps to
 * zero after passing 1.
 */
using UnityEngine;

public class MaterialMove : MonoBehaviour {
	public Material arrow;

	void Start () {
		arrow.mainTextureOffset = new Vector2 (0, 0);
	}
	
	void FixedUpdate () {
		if (arrow.mainTextureOffset.y > 1)
			arrow.mainTextureOffset = new Vector2 (0, 0);
		else
			arrow.mainTextureOffset = new Vector2 (0, arrow.mainTextureOffset.y+Time.fixedDeltaTime);
	}
}
