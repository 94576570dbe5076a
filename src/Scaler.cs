/*
 * Pulses a UI element by moving its scale back and forth between minScale and maxScale at _speed
 * per second. It uses unscaled time, so it keeps running when time is paused. Example: from 1 to
 * 1.05 at 0.18 takes about 0.28 s each way.
 */
using UnityEngine;

public class Scaler : MonoBehaviour
{
    /// <summary>
    /// Current direction of the pulse; the serialized value sets the starting direction.
    /// </summary>
    private enum TypeScaling
        {
            Forward,
            Backward,
        }

    private RectTransform rectTransform;

    [SerializeField]
    private TypeScaling typeScaling;
    [SerializeField]
    private float _speed = 0.18f;
    [SerializeField]
    private float maxScale = 1.05f;
    [SerializeField]
    private float minScale = 1f;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        switch (typeScaling)
        {
            case TypeScaling.Backward:
                {
                    rectTransform.localScale = Vector3.MoveTowards(rectTransform.localScale, minScale * Vector3.one, Time.unscaledDeltaTime * _speed);
                    // Only x is checked, which is enough because all axes move together, and
                    // MoveTowards lands exactly on the bound.
                    if (rectTransform.localScale.x <= minScale)
                    { typeScaling = TypeScaling.Forward; }
                    break;
                }
            case TypeScaling.Forward:
                {
                    rectTransform.localScale = Vector3.MoveTowards(rectTransform.localScale, maxScale * Vector3.one, Time.unscaledDeltaTime * _speed);
                    if (rectTransform.localScale.x >= maxScale)
                    { typeScaling = TypeScaling.Backward; }
                    break;
                }
            default:
                break;
        }
    }
}
