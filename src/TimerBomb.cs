/*
 * Shows BaseQuest's remaining time as mm:ss in the Text on the same object. Awake pauses the quest
 * timer and OnEnable resumes it. Update redraws the text once the time has moved at least a second
 * from the last shown value, and disables itself at zero. DecreaseTime is a coroutine that pauses
 * the timer and runs the time down in red at 10 units per second, then restores the color and
 * resumes the timer. _baseQuest is found in Awake, so every other member depends on it having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerBomb : MonoBehaviour
{
	private Text _text;
	private float timeDefault;
    private bool isDoneTimer = true;

    private BaseQuest _baseQuest;
    private float _lastTime;

    bool _workingCorutine;
    public bool StatusDoneCorutineTimer
    {
        get { return isDoneTimer; }
    }

	void Awake()
	{
        _baseQuest = FindObjectOfType<BaseQuest>();

		_text = GetComponent<Text>();
		timeDefault = _baseQuest.time;
		_baseQuest.PauseTimer();
	}

	void OnEnable()
	{
        float t = _baseQuest.time;
        // Splits into minutes and leftover seconds: 125 gives z = 2 and s = 5, shown as 02:05.
        int z = (int)(t / 60);
        float s = t - z * 60;
        _text.text = string.Format("{0:00}:{1:00}", z, s);
        _baseQuest.ContinueTimer();
	}

	void Update()
	{
        // While the flag is set, _lastTime is held at 0. After the flag clears, the first Update
        // with at least one second left redraws at once.
        if (_workingCorutine) { _lastTime = 0f; return; }

        // The absolute difference also catches upward jumps, such as those from SetNewTime.
        if (Mathf.Abs(_lastTime - _baseQuest.time) >= 1f)
		{
            float a = _baseQuest.time;
            int z = (int)(a / 60);
            float s = a - z * 60;
            _text.text = string.Format("{0:00}:{1:00}", z, s);

            _lastTime = _baseQuest.time;

			if (a <= 0)
			{
				enabled = false;
                _workingCorutine = true;
			}
		}
	}

    public IEnumerator DecreaseTime(float deltaTime)
	{
		isDoneTimer = false;
        float newTime = _baseQuest.time - deltaTime;
        if (newTime < 0) newTime = 0;

        Color backCol = _text.color;
        _baseQuest.PauseTimer();
        _text.color = Color.red;
		// MoveTowards never overshoots, and the loop ends within 0.1 of the goal. Cutting 30
		// seconds takes about 3 seconds at 10 per second.
		while (Mathf.Abs(_baseQuest.time - newTime) >= 0.1f)
		{
            _baseQuest.time = Mathf.MoveTowards(_baseQuest.time, newTime, Time.deltaTime * 10f);

            int z = (int)(_baseQuest.time / 60);
            float s = _baseQuest.time - z * 60;
            _text.text = string.Format("{0:00}:{1:00}", z, s);

			yield return new WaitForEndOfFrame();
		}
		_text.color = backCol;
        _baseQuest.ContinueTimer();
        _workingCorutine = false;
        isDoneTimer = true;
	}

    public void SetNewTime(float newTime)
    {
        // The new time also becomes the stored default.
        timeDefault = _baseQuest.time = newTime;
        int z = (int)(_baseQuest.time / 60);
        float s = _baseQuest.time - z * 60;
        _text.text = string.Format("{0:00}:{1:00}", z, s);
    }
}
