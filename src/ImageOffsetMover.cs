/*
 * Scrolls the texture offset of this MeshRenderer's own material each physics step, and resets it
 * to zero when destroyed.
 */
using UnityEngine;

public class ImageOffsetMover : MonoBehaviour
{
    private Material _material;

    [SerializeField] private bool _moveHorizontal;
    [SerializeField] private bool _moveVertical;
    [SerializeField] private float _horizontalMoveSpeed;
    [SerializeField] private float _verticalMoveSpeed;

    private void Awake()
    {
        // Reading .material gives this renderer its own material instance, so other objects
        // sharing the material do not scroll.
        _material = GetComponent<MeshRenderer>().material;
    }

    void FixedUpdate()
    {
        float x = 0, y = 0;

        // The speed is scaled by |sin(time)|, so scrolling pulses between zero and full speed, and
        // Repeat wraps the offset into [0,1). An axis that is switched off is set to 0 on every
        // step.
        if (_moveHorizontal)
            x = Mathf.Repeat(_material.mainTextureOffset.x + Mathf.Abs(Mathf.Sin(Time.time)) * _horizontalMoveSpeed, 1);
        if (_moveVertical)
            y = Mathf.Repeat(_material.mainTextureOffset.y + Mathf.Abs(Mathf.Cos(Time.time)) * _verticalMoveSpeed, 1);

        _material.mainTextureOffset = new Vector2(x, y);
    }

    void OnDestroy()
    {
        _material.mainTextureOffset = Vector2.zero;
    }
}
