/*
 * Counts Counter down by one every real-time second. Unscaled time keeps it running when timeScale
 * changes. It raises onUpdateTimer with each new value, and onTimerOff when the count reaches
 * zero, then destroys its own GameObject. Both events must be assigned before Update runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimerCounterInGame : MonoBehaviour {
    public class EventUpdateTimer : UnityEvent<float> { }

    public int Counter;

    public UnityEvent onTimerOff;
    public EventUpdateTimer onUpdateTimer;

    float _lastTime;

    void Update () {
        _lastTime += Time.unscaledDeltaTime;

        if(_lastTime >= 1)
        {
            // The fraction past one second is dropped, so each tick can take slightly longer than
            // a second.
            _lastTime = 0;
            --Counter;

            if (Counter <= 0)
            {
                onTimerOff.Invoke();
                enabled = false;
                Destroy(gameObject);
            }else
                onUpdateTimer.Invoke(Counter);
        }
    }

    [ContextMenu("ResetTimer")]
    void ResetTimer()
    {
        // Fires both events but leaves Counter and the object as they are.
        onUpdateTimer.Invoke(0);
        onTimerOff.Invoke();
    }

    public void DeactiveTimer()
    {
        Counter = 0;
        onUpdateTimer.Invoke(Counter);
        onTimerOff.Invoke();
        enabled = false;
        Destroy(gameObject);
    }
}
