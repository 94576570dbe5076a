/*
 * Draws a horizontal slider by cropping a fill sprite's width to the value fraction. Setting the
 * value or dragging with the mouse recreates the sprite from the same texture, with the pivot set
 * so the left edge stays in place. OnInit must run first, because it caches the full sprite size
 * that every later crop is measured against. Dragging also calls onUpdate.
 */
using System;
using UnityEngine;

public class MSlider : MUIComponent
{
    public delegate void Func(MSlider target);
    public Func onUpdate;

    public SpriteRenderer fill = null;

    private float fillWidth = 0.0f;
    private float fillHeight = 0.0f;

    /// <summary>
    /// Only a positive default is applied at init, so -1 leaves the value at 0.
    /// </summary>
    public float DefaultValue = -1.0f;

    protected override void OnInit()
    {
        base.OnInit();
        if (GetComponent<Renderer>() != null)
        {
            fill.GetComponent<Renderer>().sortingLayerName = GetComponent<Renderer>().sortingLayerName;
            fill.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 1;
        }

        fillWidth = fill.sprite.rect.width;
        fillHeight = fill.sprite.rect.height;

        if (DefaultValue > 0.0f)
            value = DefaultValue;
    }

    private float _value = 0.0f;
    public float value
    {
        set
        {
		    _value = value;
		    // The width is at least one pixel, so a value of 0 still shows a sliver.
		    Rect rect = new Rect(0, 0, Mathf.Max(1.0f, _value * fillWidth), fillHeight);
		    // A pivot of 0.5 divided by the value puts it at the full sprite's centre pixel; at
		    // value 0.5 the rect is half as wide and the pivot sits at its right edge.
		    fill.sprite = Sprite.Create(fill.sprite.texture, rect, new Vector2((_value > 0) ? 0.5f / _value : 0.0f, 0.5f));
        }

        get {return _value;}
    }

    private void OnMouseDrag()
    {
        if (fill != null)
        {
          Vector3 direction = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
          float halfWidth = fillWidth * 0.5f;
          // The pointer's horizontal offset from the slider centre, in sprite pixels and clamped
          // to half the width; with fillWidth 200 and the pointer 50 right of centre, temp is 150
          // and the value is 0.75.
          float deltaX = Mathf.Min(halfWidth, Mathf.Max(-halfWidth, direction.x / transform.localScale.x / MApplication.instance.scaleFactor));
          float temp = Mathf.Max(1.0f, halfWidth + deltaX);
          _value = Mathf.Max(0.0f, Mathf.Min(1.0f, temp / fillWidth));
          
          Rect rect = new Rect(0, 0, temp, fillHeight);

          fill.sprite = Sprite.Create(fill.sprite.texture, rect, new Vector2(halfWidth / temp, 0.5f));
	    

          if (onUpdate != null)
              onUpdate(this);
        }
    }
}
