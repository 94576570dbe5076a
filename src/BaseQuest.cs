/*
 * Holds one quest's texts, rewards and time limit, counts the limit down each frame and reports
 * the result. The result goes to a parent QuestList when SetParentQuestList was called, otherwise
 * to GTAQuestSystem. Running out of time reports failure and destroys the object. Completed
 * reports the given result, shows an ending comic and cutscene on success, then destroys the
 * object. PauseTimer and ContinueTimer stop and resume the countdown through startTime, which acts
 * as the running flag.
 */
using UnityEngine;

public class BaseQuest : MonoBehaviour
{
    public enum QuestType
    {
        none = 0,
        complex = 1,        // все задания за все время
        custom,             // пользовательский набор заданий
        taxi,               // отвезти в город
        kill_man,           // убить n человек
        buy_item,           // купить
        racing,             // участвовать в различных гонках
        save_from_fire,     // спасети женщину из под колес ьbfrjm грузовика
        goto_eatery,        // идти в ресторан
        goto_cinema,        // идти в кинотетр
        hold_position,      // удерживать позицие
        find_item,          // Найти предмет
        stop_car,           // Остановить машину
        steal_car,          // Украсть машину
        escape,             // убежать от копов

        burn,               // сжигать миссия Батолесория
        goto_point,         // pfujhs k нужной точке
        talking,            // говорить с кем-либо !!Реализовано в диалогах!!
        tutroial,           // Тутриал

        bomb_demining
    }

    public QuestType questType;

    public string name = "test";
    public string begin_text = "test";
    public string descr = "test";
    public string ending_text = "test";

    public float time = 100;
    [SerializeField]
    private bool _AutostartQuest = false;

    public bool AutostartQuest { get { return _AutostartQuest; } }

    private QuestList _parentQuestList;

    [UnityEngine.HideInInspector]
    public bool DoubleBonus = false;

    public int gold;
    public int xp;
    public Sprite icon;

    public Transform endingComix;
    public CinemaDirector.Cutscene endingCutscene;

    [SerializeField]
    private float _startDelayTime = 5;
    public float StartDelayTime { get { return _startDelayTime; } }
    private float startTime;
    private float _lastStartTime;

    void Start ()
    {
        // startTime keeps the initial limit and serves as a flag: a quest whose time starts at
        // zero or below never counts down or times out.
        startTime = time;
        if (AutostartQuest)
            DoubleBonus = true;
    }

    void Update ()
    {
        if (startTime > 0)
        {
            time -= Time.deltaTime;
            // Timing out is reported as a failure, with the same routing as Completed.
            if (time < 0)
            {
                if(_parentQuestList != null)
                    _parentQuestList.QuestCompleted(false);
                else
                    GTAQuestSystem.inst.QuestCompletedInter(false, true);

                Destroy(gameObject);
            }
        }
    }

    public void SetParentQuestList(QuestList questList)
    {
        _parentQuestList = questList;
    }

	public void Completed(bool vol)
    {
        if (_parentQuestList != null)
            _parentQuestList.QuestCompleted(vol);
        else
            GTAQuestSystem.inst.QuestCompletedInter(vol, true);

        if (vol)
        {
            if(endingComix)
            {
                // The comic is parented to the game menu's user panel and stretched to fill it by
                // zeroing both offsets.
                Transform comix = Instantiate(endingComix);
                comix.SetParent(GameMenu.Instance.userPanel.transform);
                comix.GetComponent<RectTransform>().localScale = Vector3.one;
                comix.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                comix.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }

            if(endingCutscene != null)
            CutsceneController.Instance.PlayCutscene(endingCutscene);
        }

        Destroy(gameObject);
    }

    public void DecreasedTime(float deltaTime)
    {
        time -= deltaTime;
        // Also saves startTime, so a later ContinueTimer can restart the countdown even without an
        // earlier PauseTimer.
        _lastStartTime = startTime;
    }

    public void PauseTimer()
    {
        // A second pause finds startTime already zero and keeps the saved value, so pausing twice
        // still resumes correctly.
        if(startTime > 0)
        {
            _lastStartTime = startTime;
            startTime = 0;
        }
    }
    public void ContinueTimer()
    {
        // Does nothing if neither PauseTimer nor DecreasedTime ever ran, since _lastStartTime
        // starts at zero.
        if (_lastStartTime > 0)
            startTime = _lastStartTime;
    }
}
