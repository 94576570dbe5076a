/*
 * Shows a countdown as mm:ss on a Text, taking one second off each real second, and fails the
 * current quest when it reaches zero. DecreaseTime is a coroutine that animates a time penalty in
 * red at 10 seconds per second. OnEnable and ResetTime restore the starting time captured in
 * Awake. Once zero is reached, Update stops counting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerCloseQuest : MonoBehaviour
{
    public bool StatusDoneCorutineTimer => isDoneTimer;

    public float timeInSeconds = 10f;

    private bool isDoneTimer = true;
    private Text _text;
    private float _lastTime;
    private float timeDefault;
    private bool _workingCorutine;

    private void Awake()
    {
        _text = GetComponent<Text>();
        // timeDefault is the inspector value at Awake, which is what OnEnable and ResetTime
        // restore.
        timeDefault = timeInSeconds;
    }

    private void OnEnable()
    {
        _lastTime = 0f;
        timeInSeconds = timeDefault;
        // For example, 75 seconds gives min 1 and sek 15, shown as "01:15".
        int min = (int)(timeInSeconds / 60f);
        float sek = timeInSeconds - min * 60;
        _text.text = string.Format("{0:00}:{1:00}", min, sek);
    }

    private void Update()
    {
        // Set only when the timer hits zero. DecreaseTime clears it again when it finishes.
        if (_workingCorutine)
        {
            _lastTime = 0f;
            return;
        }

        _lastTime += Time.deltaTime;

        if (_lastTime >= 1f)
        {
            _lastTime = 0f;
            timeInSeconds -= 1f;

            int min = (int)(timeInSeconds / 60f);
            float sek = timeInSeconds - min * 60;
            _text.text = string.Format("{0:00}:{1:00}", min, sek);

            if (timeInSeconds <= 0f)
            {
                enabled = false;
                _workingCorutine = true;
                CompleteQuest(false);
            }
        }
    }

    /// <summary>
    /// With 30 seconds left and a penalty of 45, the target clamps to 0 and the text runs down for
    /// about 3 seconds. It stops within 0.1 of the target, then the colour is restored and
    /// StatusDoneCorutineTimer returns true.
    /// </summary>
    public IEnumerator DecreaseTime(float deltaTime)
    {
        isDoneTimer = false;
        float toValue = timeInSeconds - deltaTime;

        if (toValue < 0) toValue = 0f;

        Color _lastColor = _text.color;
        _text.color = Color.red;

        while (Mathf.Abs(timeInSeconds - toValue) >= 0.1f)
        {
            timeInSeconds = Mathf.MoveTowards(timeInSeconds, toValue, Time.deltaTime * 10f);
            int min = (int)(timeInSeconds / 60f);
            float sek = timeInSeconds - min * 60;
            _text.text = string.Format("{0:00}:{1:00}", min, sek);
            yield return new WaitForEndOfFrame();
        }

        _text.color = _lastColor;
        _workingCorutine = false;
        isDoneTimer = true;
    }

    public void ResetTime()
    {
        _lastTime = 0f;
        timeInSeconds = timeDefault;
    }

    private void CompleteQuest(bool state)
    {
        BaseQuest quest = FindObjectOfType<BaseQuest>();
        if (quest) quest.Completed(state);
    }

}
