/*
 * Positions a sprite against an edge, corner or centre of the application's view area. The anchor
 * is built in screen pixels from MApplication.instance.viewArea plus a padding scaled by
 * scaleFactor, then converted to world space through the main camera. It is then shifted by half
 * the sprite's width or height so the sprite lies inside the anchor. Layout runs at Start,
 * whenever setAligment is called, and whenever a scene calls OnResize on all components after the
 * screen size changes.
 */
using UnityEngine;

public class MUIComponent : MSprite
{
	public AligmentType aligment = AligmentType.NONE;
	public Vector2 aligmentPadding;

	/// <summary>
	/// Layout runs before OnInit, so subclass initialisation already sees the aligned position.
	/// </summary>
	void Start()
	{
		OnResize();
		OnInit();
	}

	protected virtual void OnInit()
	{
		
	}

	public void setAligment(AligmentType type, Vector2 padding)
	{
		aligment = type;
		aligmentPadding = padding;
		OnResize();
	}
	
	/// <summary>
	/// Same as the two-argument overload with zero padding.
	/// </summary>
	public void setAligment (AligmentType type)
	{
		aligment = type;
		aligmentPadding = new Vector2();
		OnResize();
	}
	
	/// <summary>
	/// Padding is added on every side, never subtracted, so a positive padding.x moves a
	/// RIGHT-aligned sprite further right; insetting from the right or top edge needs a negative
	/// value.
	/// </summary>
	public virtual void OnResize()
	{
		// Edge-only alignments set one coordinate and leave the other as it was; NONE matches no
		// case and leaves the position untouched.
		switch(aligment)
		{
		// Example: viewArea.x 0, padding.x 10 and scaleFactor 2 give screen x 20; adding half the
		// width to that point's world x puts the sprite's left edge there.
		case AligmentType.LEFT: 
			x = (Camera.main.ScreenToWorldPoint(
				new Vector3(MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor, 0)
				)).x + width * 0.5f;
			break;
		case AligmentType.RIGHT:
			x = (Camera.main.ScreenToWorldPoint(
				new Vector3(MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor, 0)
				)).x - width * 0.5f;
			break;
		case AligmentType.BOTTOM:
			y = (Camera.main.ScreenToWorldPoint(
				new Vector3(0, MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor)
				)).y + height * 0.5f;
			break;
		case AligmentType.TOP:
			y = (Camera.main.ScreenToWorldPoint(
				new Vector3(0, MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor)
				)).y - height * 0.5f;
			break;

		// The sprite is centred on the point, so no half-size shift is applied and padding acts as
		// an offset from the middle.
		case AligmentType.CENTER:
			Vector3 pos = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.x + MApplication.instance.viewArea.width * 0.5f + aligmentPadding.x * MApplication.instance.scaleFactor, 
				MApplication.instance.viewArea.y + MApplication.instance.viewArea.height * 0.5f+ aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = pos.x;
			y = pos.y;
			break;
		case AligmentType.LEFT_CENTER:
			Vector3 posLC = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.y + MApplication.instance.viewArea.height * 0.5f+ aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posLC.x + width * 0.5f;
			y = posLC.y;
			break;
		case AligmentType.RIGHT_CENTER:
			Vector3 posRC = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.y + MApplication.instance.viewArea.height * 0.5f+ aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posRC.x - width * 0.5f;
			y = posRC.y;
			break;
		case AligmentType.TOP_CENTER:
			Vector3 posTC = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.x + MApplication.instance.viewArea.width * 0.5f + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.yMax+ aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posTC.x;
			y = posTC.y - height * 0.5f;
			break;
		case AligmentType.BOTTOM_CENTER:
			Vector3 posBC = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.x + MApplication.instance.viewArea.width * 0.5f + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posBC.x;
			y = posBC.y + height * 0.5f;
			break;


		// Corners combine both half-size shifts so the sprite sits fully inside the corner.
		case AligmentType.BOTTOM_LEFT: 
			Vector3 posBL = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor)
				);
				x = posBL.x + width * 0.5f;
				y = posBL.y + height * 0.5f;
			break;
		case AligmentType.BOTTOM_RIGHT:
			Vector3 posBR = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posBR.x - width * 0.5f;
			y = posBR.y + height * 0.5f;
			break;
		case AligmentType.TOP_RIGHT:
			Vector3 posTR = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posTR.x - width * 0.5f;
			y = posTR.y - height * 0.5f;
			break;
		case AligmentType.TOP_LEFT:
			Vector3 posTL = Camera.main.ScreenToWorldPoint(
				new Vector3(
				MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor,
				MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor)
				);
			x = posTL.x + width * 0.5f;
			y = posTL.y - height * 0.5f;
			break;
		}
	}
	
	public enum AligmentType
	{
		LEFT,
		RIGHT,
		BOTTOM,
		TOP,
		LEFT_CENTER,
		RIGHT_CENTER,
		BOTTOM_CENTER,
		TOP_CENTER,
		BOTTOM_LEFT,
		BOTTOM_RIGHT,
		TOP_LEFT,
		TOP_RIGHT,
		CENTER,
		NONE
	}
}
