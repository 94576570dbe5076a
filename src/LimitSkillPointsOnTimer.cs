/*
 * Puts a cooldown on skill point upgrades. ActiveTimer hides the plus and minus buttons, shows a
 * mm : ss countdown and spawns a TimerCounterInGame object that calls UpdateTime after each second
 * and DeActiveTimer at the end. If this object is destroyed mid-countdown, the remaining seconds
 * are saved to PlayerPrefs under the object name plus "_timer". Awake restores a new timer from
 * that key and then deletes it. CheckMaxiMalSkillPoints separately rejects counts above the
 * maximum with a notification.
 */
using UnityEngine;

public class LimitSkillPointsOnTimer : MonoBehaviour {

    [SerializeField]
    float _a = 0.1f;
    [SerializeField]
    float _q = 3.0f;
    [SerializeField]
    float _b = 5.0f;
    [SerializeField]
    float _c = 0.0f;

    [SerializeField]
    int _maxSkillPoint = 10;

    [SerializeField]
    string isMessagelimitSkillPoint = "idMaxSkill";

    GameObject _plus;
    GameObject _minus;
    UnityEngine.UI.Text _textTime;

    const string sTamplateTime = "{0:00} : {1:00}";
    bool _isWorkingTimer;
    float _deleaySeconds;

    void Awake()
    {
        _plus = transform.Find("ButtonPlus").gameObject;
        _minus = transform.Find("ButtonMinus").gameObject;
        _textTime = transform.Find("TextTime").GetComponent<UnityEngine.UI.Text>();

        // The key is deleted after restoring, so the same saved countdown is not restored twice.
        if (PlayerPrefs.HasKey(gameObject.name + "_timer"))
        {
            int deleaySeconds = PlayerPrefs.GetInt(gameObject.name + "_timer");
            SetStateUITimeLimit(true);
            UpdateTime(deleaySeconds);

            var timer = new GameObject().AddComponent<TimerCounterInGame>();
            timer.Counter = deleaySeconds;
            timer.onTimerOff = new UnityEngine.Events.UnityEvent();
            timer.onTimerOff.AddListener(DeActiveTimer);
            timer.onUpdateTimer = new TimerCounterInGame.EventUpdateTimer();
            timer.onUpdateTimer.AddListener(UpdateTime);

            PlayerPrefs.DeleteKey(gameObject.name + "_timer");
        }else
            SetStateUITimeLimit(false);
    }

    void OnDestroy()
    {
        if (_isWorkingTimer)
        {
            // _deleaySeconds holds the last value passed to UpdateTime, saved as whole seconds.
            PlayerPrefs.SetInt(gameObject.name + "_timer", (int)_deleaySeconds);
            PlayerPrefs.Save();
        }
    }

    void UpdateTime(float deleaySeconds)
    {
        _deleaySeconds = deleaySeconds;
        // For 125 seconds, minuts = 2 and seconds = 125 - 120 = 5, shown as 02 : 05.
        int minuts = (int)(deleaySeconds / 60.0f);
        int seconds = (int)deleaySeconds - minuts * 60;

        _textTime.text = string.Format(sTamplateTime, minuts, seconds);
    }
    
    public bool CheckMaxiMalSkillPoints(int skillPoint)
    {
        if(skillPoint > _maxSkillPoint)
        {
            UINotification.ShowNotification(null, isMessagelimitSkillPoint, 3.0f, true, null, UINotificationParameters.TopSmall);
            
            // True means the count is over the limit and the caller should stop.
            return true;
        }

        return false;
    }

    public bool ActiveTimer(int skillPoint)
    {
        // Above the maximum nothing starts and false is returned. At exactly the maximum, true is
        // returned without a countdown.
        if (skillPoint > _maxSkillPoint)
            return false;

        if (skillPoint == _maxSkillPoint)
            return true;

        SetStateUITimeLimit(true);

        // With the defaults, x = 5 gives 0.1 * 125 + 5 * 5 + 0 = 37.5, truncated to 37 seconds.
        int seconds = GetSeconds(skillPoint);
        UpdateTime(seconds);

        var timer = new GameObject().AddComponent<TimerCounterInGame>();
        timer.Counter = GetSeconds(skillPoint);
        timer.onTimerOff = new UnityEngine.Events.UnityEvent();
        timer.onTimerOff.AddListener(DeActiveTimer);
        timer.onUpdateTimer = new TimerCounterInGame.EventUpdateTimer();
        timer.onUpdateTimer.AddListener(UpdateTime);

        return true;
    }

    public void DeActiveTimer()
    {    
        SetStateUITimeLimit(false);
    }

    void SetStateUITimeLimit(bool state)
    {
        // OnDestroy reads this flag to decide whether a countdown must be saved.
        _isWorkingTimer = state;
        _plus.SetActive(!state);
        _minus.SetActive(!state);
        // The buttons and the countdown text are never visible together.
        _textTime.gameObject.SetActive(state);
    }
    
    int GetSeconds(int x)
    {
        float fx = x;
        return (int)(_a * Mathf.Pow(fx, _q) + _b * fx + _c);
    }
}
