using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets clicks through the button wherever the sprite's alpha is 0.1 or less.
/// </summary>
public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
	//Allow click on the button's pixel with an alpha value more than 0.1f, and block pixel raycast otherwise
	protected Image _image;

	public void Start()
	{
		_image = GetComponent<Image>();
		Texture2D texture = _image.sprite.texture;
		bool setupError = false;
		if (texture != null)
		{
			//If the texture is not readable, this exception occur
			try
			{
				// Called only to test that the texture is readable; the pixels are discarded.
				texture.GetPixels32();
			}
			catch (UnityException e)
			{
				Debug.LogError(e.Message);
				setupError = true;
			}
		}
		else
		{
			setupError = true;
		}
		if (setupError)
		{
			Debug.LogError("This script need an Image with a readbale Texture2D to work.");
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		//Convert mouse position to local position on the image
		Vector2 localPosition;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(_image.rectTransform, sp, eventCamera, out localPosition);

		//Convert in percentage on the bounding of the image
		Vector2 p = new Vector2((localPosition.x - _image.rectTransform.rect.x) / _image.rectTransform.rect.width, (localPosition.y - _image.rectTransform.rect.y) / _image.rectTransform.rect.height);

		//Convert percentage in position according to the sprite rect
		Vector2 uv = new Vector2(_image.sprite.rect.x + p.x * _image.sprite.rect.width, _image.sprite.rect.y + p.y * _image.sprite.rect.height);
		//Convert texture coords to uv
		uv.x = uv.x / _image.sprite.texture.width;
		// Sprite rect is in texture pixels, so dividing by texture size gives the 0..1 coordinates
		// GetPixelBilinear expects.
		uv.y = uv.y / _image.sprite.texture.height;

		return _image.sprite.texture.GetPixelBilinear(uv.x, uv.y).a > 0.1f;
	}
}
