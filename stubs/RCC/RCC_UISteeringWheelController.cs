// Stand-in for RCC_UISteeringWheelController (Realistic Car Controller asset): an on-screen steering
// wheel. Dragging around its centre turns it (clockwise = right); released, it returns to the middle.
// input is the wheel angle over its largest angle, -1 (left) to 1 (right).
using UnityEngine;
using UnityEngine.EventSystems;

public class RCC_UISteeringWheelController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float input;
    const float MaximumAngle = 270f;
    const float ResetSpeed = 400f; // degrees per second the released wheel turns back

    float wheelAngle;
    float lastPointerAngle;
    bool held;

    public void OnPointerDown(PointerEventData eventData)
    {
        held = true;
        if (eventData != null)
            lastPointerAngle = PointerAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData == null)
            return;
        float pointerAngle = PointerAngle(eventData.position);
        // Screen angles grow counter-clockwise; a clockwise drag turns the wheel right.
        wheelAngle -= Mathf.DeltaAngle(lastPointerAngle, pointerAngle);
        wheelAngle = Mathf.Clamp(wheelAngle, -MaximumAngle, MaximumAngle);
        lastPointerAngle = pointerAngle;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        held = false;
    }

    void Update()
    {
        if (!held)
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0f, ResetSpeed * Time.deltaTime);
        input = wheelAngle / MaximumAngle;
        transform.localEulerAngles = new Vector3(0f, 0f, -wheelAngle);
    }

    void OnDisable()
    {
        held = false;
        wheelAngle = 0f;
        input = 0f;
    }

    float PointerAngle(Vector2 position)
    {
        Vector2 d = position - new Vector2(transform.position.x, transform.position.y);
        return Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
    }
}
