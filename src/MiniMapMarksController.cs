/*
 * Queues callbacks that want a minimap mark in a static list shared by all instances. Each Update
 * serves the head request: it instantiates the mark prefab under this transform, runs Init on it
 * and passes it to the callback. HideImageByParentRect hides its image whenever its rect leaves
 * the parent's rect.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapMarksController : MonoBehaviour
{
	static List<System.Action<MiniMapMark>> _markCreateRequestes = new List<System.Action<MiniMapMark>>();

	[SerializeField]
	private Transform _baseMiniMapMark;

	/// <summary>
	/// A delegate already waiting in the queue is ignored until it has been served.
	/// </summary>
	public static void RequestMark(System.Action<MiniMapMark> eventOnMarkCreated)
	{
		if(!_markCreateRequestes.Contains(eventOnMarkCreated))
			_markCreateRequestes.Add(eventOnMarkCreated);
	}

	void Update()
	{
		if(_markCreateRequestes.Count == 0)
			return;
		if(_markCreateRequestes[0] == null)
		{
			_markCreateRequestes.RemoveAt(0);
			return;
		}
		// The head is removed whether the callback succeeds or throws, so failed requests are not
		// retried. A mark created before the callback throws stays in the scene.
		try
		{
			_markCreateRequestes[0](CreateMark());
			_markCreateRequestes.RemoveAt(0);
		}catch
		{
			_markCreateRequestes.RemoveAt(0);
		}
	}

	private MiniMapMark CreateMark()
	{
		Transform tempMarkTrans = Instantiate(_baseMiniMapMark);
		// The scale is saved before reparenting and restored after, because SetParent keeps world
		// scale by default and would change localScale.
		Vector3 scale = tempMarkTrans.localScale;
		tempMarkTrans.SetParent(transform);
		tempMarkTrans.GetComponent<MiniMapMark>().Init();
		tempMarkTrans.localScale = scale;
		return tempMarkTrans.GetComponent<MiniMapMark>();
	}
}

public class HideImageByParentRect : MonoBehaviour
{
	private RectTransform _thisRect;
	private RectTransform _parentRect;
	private UnityEngine.UI.Image _image;

	void Start()
	{
		_thisRect = GetComponent<RectTransform>();
		_parentRect = transform.parent.GetComponent<RectTransform>();
		_image = GetComponent<UnityEngine.UI.Image>();
	}

	void Update()
	{
		Vector2 thisPos;
		thisPos = new Vector2();
		// Adds the local position to the rect's corners to express it in parent space, ignoring
		// rotation and scale.
		thisPos += new Vector2(_thisRect.localPosition.x,_thisRect.localPosition.y);
		Rect parentRect = _parentRect.rect;
		Rect thisRect = new Rect(_thisRect.rect.xMin + thisPos.x, _thisRect.rect.yMin + thisPos.y, _thisRect.rect.width, _thisRect.rect.height);
		if(Contain(parentRect,thisRect))
		{
			_image.enabled = true;
		}else
		{
			_image.enabled = false;
		}
	}

	private bool Contain(Rect rectContains, Rect rectContained)
	{
		if (rectContains.xMin <= rectContained.xMin && rectContains.yMin <= rectContained.yMin && rectContains.xMax >= rectContained.xMax && rectContains.yMax >= rectContained.yMax)
			return true;
		// Compares per-axis minima and maxima, so rects with negative width or height are also
		// handled.
		if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax)
			&& Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax)
			&& Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax)
			&& Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax))
			return true;
		return false;
	}
}
