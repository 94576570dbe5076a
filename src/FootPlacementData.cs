using UnityEngine;

/// <summary>
/// Sits on a foot of the character and tells, every physics step, which part of that foot touches
/// the ground: the heel, the toe, both or neither. DZCharController switches gravity off while
/// both feet touch.
/// </summary>
public class FootPlacementData : MonoBehaviour
{
    public enum OnGraund
    {
        NIL,
        HEEL,
        TOE,
        BOTH
    }

    public OnGraund onGraund = OnGraund.NIL;

    /// <summary>
    /// Heel and toe points in the foot's own space.
    /// </summary>
    public Vector3 heelOffset = Vector3.zero;
    public Vector3 toeOffset = new Vector3(0, 0, 0.15f);

    /// <summary>
    /// A point counts as on the ground when the ground is at most this far below it.
    /// </summary>
    public float groundDistance = 0.05f;

    /// <summary>
    /// Layers that are ground (the Default layer, as DZCharController's own ground check).
    /// </summary>
    public LayerMask groundLayers = 1 << 0;

    /// <summary>
    /// Casts start this far above each point, so ground slightly above the foot is found too.
    /// </summary>
    private const float CastHeight = 0.1f;

    void FixedUpdate()
    {
        bool heel = Touches(transform.TransformPoint(heelOffset));
        bool toe = Touches(transform.TransformPoint(toeOffset));

        if (heel && toe)
            onGraund = OnGraund.BOTH;
        else if (heel)
            onGraund = OnGraund.HEEL;
        else if (toe)
            onGraund = OnGraund.TOE;
        else
            onGraund = OnGraund.NIL;
    }

    bool Touches(Vector3 point)
    {
        return Physics.Raycast(point + Vector3.up * CastHeight, Vector3.down, CastHeight + groundDistance, groundLayers);
    }

    /// <summary>
    /// Share of the foot that rests on the ground: 1 for the whole foot, 0.5 for the heel or the
    /// toe alone, 0 in the air.
    /// </summary>
    public float GetCurrentFootWeight()
    {
        switch (onGraund)
        {
            case OnGraund.BOTH:
                return 1f;
            case OnGraund.HEEL:
            case OnGraund.TOE:
                return 0.5f;
            default:
                return 0f;
        }
    }
}
