/*
 * Re-raises the sibling Button's click as a UnityEvent carrying this transform, so one handler can
 * tell which button was pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonSender : MonoBehaviour
{
    [System.Serializable]
    public class EventSender : UnityEvent<Transform> { }
    public EventSender onCLick = new EventSender();

    void Start() => GetComponent<Button>().onClick.AddListener(SenderAction);
    /// <summary>
    /// Removes every listener on the Button, not only SenderAction.
    /// </summary>
    void OnDestroy() => GetComponent<Button>().onClick.RemoveAllListeners();
    void SenderAction() => onCLick.Invoke(this.transform);
}
