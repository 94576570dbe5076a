using UnityEngine;

/// <summary>
/// Base of the old sprite UI. x and y are the world position, scaleX and scaleY the local scale,
/// width and height the size drawn in world units (scale included) and alpha the alpha of the
/// SpriteRenderer's colour.
/// </summary>
public class MSprite : MonoBehaviour
{
    public float x
    {
        get { return transform.position.x; }
        set
        {
            Vector3 p = transform.position;
            p.x = value;
            transform.position = p;
        }
    }

    public float y
    {
        get { return transform.position.y; }
        set
        {
            Vector3 p = transform.position;
            p.y = value;
            transform.position = p;
        }
    }

    public float scaleX
    {
        get { return transform.localScale.x; }
        set
        {
            Vector3 s = transform.localScale;
            s.x = value;
            transform.localScale = s;
        }
    }

    public float scaleY
    {
        get { return transform.localScale.y; }
        set
        {
            Vector3 s = transform.localScale;
            s.y = value;
            transform.localScale = s;
        }
    }

    /// <summary>
    /// Without a Renderer the size is 0.
    /// </summary>
    public float width
    {
        get
        {
            Renderer r = GetComponent<Renderer>();
            return r != null ? r.bounds.size.x : 0f;
        }
    }

    public float height
    {
        get
        {
            Renderer r = GetComponent<Renderer>();
            return r != null ? r.bounds.size.y : 0f;
        }
    }

    /// <summary>
    /// Without a SpriteRenderer, reading gives 1 and setting does nothing.
    /// </summary>
    public float alpha
    {
        get
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            return sr != null ? sr.color.a : 1f;
        }
        set
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr == null)
                return;
            Color c = sr.color;
            c.a = value;
            sr.color = c;
        }
    }
}
