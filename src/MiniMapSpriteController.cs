/*
 * Renders the map once from a top-down orthographic camera into a RenderTexture shown on a
 * RawImage, then deactivates that camera. Each LateUpdate rotates the image by the main camera's
 * yaw and shifts its pivot to follow the camera's position. inst is set at the end of Start, and
 * MiniMapMark reads the image scale from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapSpriteController : MonoBehaviour
{
	public static MiniMapSpriteController inst;
	RenderTexture miniMapTexture;
	Transform mainCamTransform;

	RectTransform imageRect;
	public Color backColor = new Color(0, 0.5f, 0, 1);

	float miniMapSize = 500f;

    public RectTransform ImageRect{ get{ return imageRect; } }
    public Vector3 snapshotOffset = Vector3.zero;

	[Range(0, 3)]
	public int textureQuality = 1;
	void Start()
	{
		if (Camera.main)
			mainCamTransform = Camera.main.transform;
		imageRect = GetComponent<RectTransform>();
		
		GameObject camera = new GameObject("camMiniMap");
		Camera cam = camera.AddComponent<Camera>();
		cam.backgroundColor = backColor;
		cam.clearFlags = CameraClearFlags.SolidColor;
		int textureQ = 512;
		// Maps quality index 0 to 3 onto a texture side of 128 to 1024; any other value keeps 512.
		switch(textureQuality)
		{
		case 0: textureQ = 128;break;
		case 1: textureQ = 256;break;
		case 2: textureQ = 512;break;
		case 3: textureQ = 1024;break;
		}
		miniMapTexture = new RenderTexture(textureQ, textureQ, 1);
		camera.transform.position = new Vector3(0, 200, 0) + snapshotOffset;
		camera.transform.forward = Vector3.down;
		GetComponent<RawImage>().texture = miniMapTexture;
		cam.orthographic = true;
		// Half the image width as orthographic size means the texture covers as many world units
		// as the image has rect units of width.
		cam.orthographicSize = imageRect.rect.width / 2;
		cam.targetTexture = miniMapTexture;
		cam.Render();
		camera.SetActive(false);
		miniMapSize = cam.orthographicSize * 2;
		inst = this;
	}

	void LateUpdate()
	{
		if (mainCamTransform == null)
			if (Camera.main)
				mainCamTransform = Camera.main.transform;
			else
				return;

		if (mainCamTransform == null)
			return;
		imageRect.eulerAngles = new Vector3(0, 0, mainCamTransform.eulerAngles.y);

		// Example: a camera at x = 100 with no offset and miniMapSize 500 gives a pivot x of 0.7.
		// A pivot of 0 or 1 reaches the map edge.
		imageRect.pivot = new Vector2(0.5f + (mainCamTransform.position.x - snapshotOffset.x) / miniMapSize,
									  0.5f + (mainCamTransform.position.z - snapshotOffset.z) / miniMapSize);
	}
}
