/*
 * Base for canvas windows that put themselves in front of every other canvas when enabled or
 * shown, and destroy their object on close.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class BaseWindow : MonoBehaviour {
    protected virtual void OnEnable()
    {
        SetToFront();
    }

    void SetToFront()
    {
        transform.SetAsLastSibling();
        var canvases = FindObjectsOfType<Canvas>();
        if (canvases.Length > 0)
        {
            System.Array.Sort(canvases, (x, y) =>
            {
                return x.sortingOrder > y.sortingOrder ? 1 : x.sortingOrder < y.sortingOrder ? -1 : 0;
            });
            // The sort is ascending by sortingOrder, so the last entry is the highest. This canvas
            // takes that value plus one, e.g. highest 5 gives 6. It is itself in the array, so
            // each re-show raises it again.
            GetComponent<Canvas>().sortingOrder = canvases[canvases.Length - 1].sortingOrder + 1;
        }        
    }


	protected virtual void Show() {  
		SetToFront ();
	}
	protected virtual void Close() {        
        Destroy(gameObject);
	}
}
