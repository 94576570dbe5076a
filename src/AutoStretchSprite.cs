/*
 * Scales a sprite so it covers the whole view of the main orthographic camera, once at start and
 * again on every physics step while ExecuteOnUpdate is set.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AutoStretchSprite : MonoBehaviour {

    public bool KeepAspectRatio = true;
    public bool ExecuteOnUpdate = true;

    void Start()
    {
        Resize(KeepAspectRatio);
    }

    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
            Resize(KeepAspectRatio);
    }

    void Resize(bool keepAspect = false)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        transform.localScale = new Vector3(1, 1, 1);
        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        // Orthographic size is half the view height in world units, and the width follows from the
        // screen's pixel aspect.
        float worldScreenHeight = Camera.main.orthographicSize * 2f;
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        // Taking the larger ratio covers the screen: a 10x10 sprite on a 20x10 world view gets
        // scale 2 and is cropped vertically.
        float scale = Mathf.Max(worldScreenWidth / width, worldScreenHeight / height);
        transform.localScale = Vector3.one * scale;
    }
}
