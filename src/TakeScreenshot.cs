using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the backslash key or the context menu saves a screenshot without
/// entering play mode.
/// </summary>
[ExecuteInEditMode]
public class TakeScreenshot : MonoBehaviour {

	int screenshotIndex = 0;
	public int supersize = 4;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Backslash)){
			Take();
		}
	}

	[ContextMenu("Take screenshot")]
	public void Take(){

		// Files are numbered from zero per session; supersize multiplies the resolution, 4 giving
		// four times the screen size.
		Application.CaptureScreenshot("Screenshot_" + screenshotIndex++ + ".png",supersize);
		Debug.Log("Screenshot saved: Screenshot_" + (screenshotIndex - 1));
	}
}
