using UnityEngine;

/// <summary>
/// Screen layout of the old sprite UI. viewArea is the part of the screen, in pixels, that the
/// scene may use: the whole screen, less the banner strip at the bottom when hasBanner is set.
/// worldViewArea is the same area in world units as Camera.main sees it. The scene's
/// MApplication is used when there is one; otherwise one is made on first use.
/// </summary>
public class MApplication : MonoBehaviour
{
    /// <summary>
    /// A banner strip (MBanner) is drawn at the bottom of the screen.
    /// </summary>
    public bool hasBanner;

    /// <summary>
    /// Level buttons show their stars.
    /// </summary>
    public bool useStars = true;

    private static MApplication _instance;

    public static MApplication instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MApplication>();
                if (_instance == null)
                    _instance = new GameObject("MApplication").AddComponent<MApplication>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    public Rect viewArea
    {
        get
        {
            float bottom = 0;
            if (hasBanner)
            {
                MBanner.resize();
                bottom = MBanner.height;
            }
            return new Rect(0, bottom, Screen.width, Screen.height - bottom);
        }
    }

    public Rect worldViewArea
    {
        get
        {
            Rect area = viewArea;
            Camera cam = Camera.main;
            if (cam == null)
                return area;
            Vector3 min = cam.ScreenToWorldPoint(new Vector3(area.xMin, area.yMin, 0));
            Vector3 max = cam.ScreenToWorldPoint(new Vector3(area.xMax, area.yMax, 0));
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }
    }

    /// <summary>
    /// Screen pixels per sprite pixel of an unscaled sprite (100 sprite pixels to a world unit)
    /// under the orthographic Camera.main. Without such a camera it is 1.
    /// </summary>
    public float scaleFactor
    {
        get
        {
            Camera cam = Camera.main;
            if (cam == null || !cam.orthographic || cam.orthographicSize <= 0)
                return 1f;
            return cam.pixelHeight / (2f * cam.orthographicSize) / 100f;
        }
    }
}
