/*
 * MUIComponent that exposes the text, character size and color of a TextMesh on the same object.
 * Every access looks the component up again, so the object must carry a TextMesh.
 */
using UnityEngine;

public class MLabel : MUIComponent {
	
	public string text {
		get {
			var label = GetComponent<TextMesh>();
			return label.text;
		}
		set {
			var label = GetComponent<TextMesh>();
			label.text = value;
		}
	}

	public float textSize {
		get {
			var label = GetComponent<TextMesh>();
			return label.characterSize;
		}
		set {
			var label = GetComponent<TextMesh>();
			label.characterSize = value;
		}
	}

	public Color textColor {
		get {
			var label = GetComponent<TextMesh>();
			return label.color;
		}
		set {
			var label = GetComponent<TextMesh>();
			label.color = value;
		}
	}
}
