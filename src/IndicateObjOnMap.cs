/*
 * Attaches a minimap mark to this object, or to an external target if one is set. The mark is
 * requested from MiniMapMarksController and arrives later through a callback. When it arrives, the
 * stored color, scale, flashing flag and optional sprite are applied to it. The property setters
 * pass later changes straight to the mark once it is held. On disable and destroy the mark's color
 * goes back to green and its target is cleared.
 */
using UnityEngine;

public class IndicateObjOnMap : MonoBehaviour
{
	MiniMapMark mark;
	[SerializeField]
	private Color _color = Color.green;
	[SerializeField]
	private Vector3 _scale = Vector3.one;
	[SerializeField]
	private bool _flashing = true;
	[SerializeField]
	private Sprite _replaceDefaultSprite;

	private Transform _externalTarget;

	public Color Color
	{
		get { return _color; }
		set
		{
			_color = value;
			// Before the mark arrives the value is only stored, and SetMark applies it later.
			if(mark)
				mark.SetColor(_color);
		}
	}
	public Vector3 Scale
	{
		get { return _scale; }
		set
		{
			_scale = value;
			if(mark)
				mark.SetScale(_scale);
		}
	}
	public Transform externalTarget
	{
		get { return _externalTarget; }
		set
		{
			_externalTarget = value;
			if (mark)
			{
				// Assigning null leaves the mark pointing at its current target.
				if(_externalTarget != null)
					mark.Target = _externalTarget;
			}
		}
	}
	
	void OnEnable()
	{
		RequestMark();
	}
	void OnDisable()
	{
		if(mark)
			mark.SetColor(Color.green);
		if(mark && mark.Target)
			mark.Target = null;
	}
	void OnDestroy()
	{
		if(mark)
			mark.SetColor(Color.green);
		if(mark && mark.Target)
			mark.Target = null;
	}

	void RequestMark()
	{
		MiniMapMarksController.RequestMark((MiniMapMark m) =>
		{
			SetMark(m);
		});
	}

	void SetMark(MiniMapMark m)
	{
		if(gameObject == null)
			return;

		mark = m;

		// An external target takes precedence over this object's own transform.
		if (_externalTarget != null)
			mark.Target = _externalTarget;
		else
			mark.Target = transform;
 
		mark.SetColor(_color);
		mark.SetScale(_scale);
		mark.migaet = _flashing;

		// Requires a UI Image on the mark's GameObject.
		if(_replaceDefaultSprite != null)
			mark.transform.GetComponent<UnityEngine.UI.Image>().sprite = _replaceDefaultSprite;
	}
}
