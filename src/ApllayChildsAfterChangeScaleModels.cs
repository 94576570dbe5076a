/*
 * Editor context-menu commands that rescale a model's children by newScale / lastScale, applied
 * separately to child local positions, BoxCollider sizes and WheelCollider radii. Each run
 * multiplies again, so running a command twice applies the ratio twice.
 */
using UnityEngine;
public class ApllayChildsAfterChangeScaleModels : MonoBehaviour
{
    public float newScale = 1f;
    public float lastScale = 1f;

    [ContextMenu("Applay Transform")]
    void Applay()
    {
        Transform[] tr = transform.GetComponentsInChildren<Transform>();
        foreach (Transform module in tr)
            if (module != transform)
                module.localPosition *= newScale / lastScale;
    }

    [ContextMenu("Box Clolliders")]
    void ApplayBoxClolliders()
    {
        BoxCollider[] bColliders = transform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider bColllider in bColliders)
            bColllider.size *= newScale / lastScale;
    }
    [ContextMenu("Whell Clolliders")]
    void ApplayWhellClolliders()
    {
        WheelCollider[] wColliders = transform.GetComponentsInChildren<WheelCollider>();
        foreach (WheelCollider wColllider in wColliders)
            wColllider.radius *= newScale / lastScale;
    }
}
