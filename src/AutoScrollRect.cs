/*
 * Scrolls a ScrollRect's content from top to bottom on a repeating loop. A LeanTween value tween
 * feeds each step into the vertical normalized position.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(ScrollRect))]
public class AutoScrollRect : MonoBehaviour {

    private ScrollRect rect;

    public float scrollSpeed;

    private float childSize;

    private float selfSize;

    // Use this for initialization
    void Start()
    {

        rect = GetComponent<ScrollRect>();

        childSize = LayoutUtility.GetPreferredHeight(rect.content);
        selfSize = GetComponent<RectTransform>().rect.size.y;

        LeanTween.init();

        // The tween runs from 1 (top) to 0 (bottom), and loop clamp restarts it at the top. The
        // duration grows with how many viewports tall the content is: content 900 high in a 300
        // view at scrollSpeed 1 takes 3 seconds per pass. Ignoring time scale keeps it moving
        // while the game is paused.
        LeanTween
            .value(gameObject, UpdateScrollRect, 1f, 0f, childSize / selfSize / scrollSpeed)
            .setDelay(0.5f)
            .setLoopClamp()
            .setEase(LeanTweenType.linear)
            .setIgnoreTimeScale(true)
            .setIgnoreTimeScale(true);
    }

    void UpdateScrollRect(float val)
    {

        rect.verticalNormalizedPosition = val;
    }

}
