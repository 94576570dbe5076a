// Stand-in for RCC_UIController (Realistic Car Controller asset): a UI pedal or button. pressing is true
// while the pointer holds it; input rises toward 1 while pressed and falls back to 0 when released.
using UnityEngine;
using UnityEngine.EventSystems;

public class RCC_UIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool pressing;
    public float input;
    const float Sensitivity = 5f; // how fast input follows the press, per second

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    void Update()
    {
        input = Mathf.MoveTowards(input, pressing ? 1f : 0f, Sensitivity * Time.deltaTime);
    }

    void OnDisable()
    {
        pressing = false;
        input = 0f;
    }
}
