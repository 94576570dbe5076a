/*
 * Spawns random event quests. After a random cooldown between the minimum and maximum, it picks a
 * quest point visible to a camera, chooses a quest whose type name matches one of the point's
 * allowed types, and instantiates it there. The cooldown is paused while a quest runs. When the
 * quest raises OnEndQuest, a fresh cooldown is drawn and the timer resumes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventQuestSystem : MonoBehaviour {
    #region Public Variables
    public static EventQuestSystem Instance;
    #endregion
    #region Private Variables
    [SerializeField]
    private GameObject _eventQuestPoints;

    [SerializeField]
    private EventQuestPoint[] _allEventQuestPoints;

    [SerializeField]
    private EventQuestBase[] _eventQuestBaseList;

    [SerializeField]
    private float _coolDownToEventMinimum=5;

    [SerializeField]
    private float _coolDownToEventMaximum=10;
    private float _coolDownCurrent;

    private bool _eventQuestActivated;

    public EventQuestBase CurrentBaseEventQuest;
    #endregion

    #region MonoBehaviour Callbacks
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (_eventQuestPoints != null)
        {
            // When a parent object is assigned, its child points replace the serialized list.
            _allEventQuestPoints = _eventQuestPoints.GetComponentsInChildren<EventQuestPoint>();
        }
        _coolDownCurrent =  UnityEngine.Random.Range(_coolDownToEventMinimum, _coolDownToEventMaximum);
    }

    void Update()
    {
        if (!_eventQuestActivated)
        {
            _coolDownCurrent -= Time.deltaTime;
            if (_coolDownCurrent <= 0)
            {
                SpawnNewEventQuest();
            }
        }
    }
    #endregion

    #region Misc Methods
    private void SpawnNewEventQuest()
    {
        List<EventQuestPoint> allVisiblePoints = new List<EventQuestPoint>();
        foreach (EventQuestPoint point in _allEventQuestPoints)
        {
            // Visibility comes from each point's Renderer, so every point needs one and must be in
            // some camera's view to be chosen.
            if (point.GetComponent<Renderer>().isVisible)
                allVisiblePoints.Add(point);
        }

        // With no point in view it tries again next frame.
        if (allVisiblePoints.Count == 0)
            return;
        _eventQuestActivated = true;
        EventQuestPoint currentPoint = allVisiblePoints[UnityEngine.Random.Range(0, allVisiblePoints.Count)];

        var avaibleTypes = currentPoint.questType;
        List<EventQuestBase> currenBaseQuest = new List<EventQuestBase>();
        foreach (var type in avaibleTypes)
        {
            for (int i = 0; i < _eventQuestBaseList.Length; i++)
            {
                // Types are matched by name because the two enums use different values. A type
                // listed twice on a point adds its quests twice, which raises their chance of
                // being picked.
                if (_eventQuestBaseList[i].questType.ToString() == type.ToString())
                    currenBaseQuest.Add(_eventQuestBaseList[i]);
            }
        }
        var currentBaseEvent = currenBaseQuest[UnityEngine.Random.Range(0, currenBaseQuest.Count)];

        CurrentBaseEventQuest = Instantiate(currentBaseEvent, currentPoint.transform.position, currentPoint.transform.rotation);
        CurrentBaseEventQuest.OnEndQuest += CureBaseEventEnd;
    }

    private void CureBaseEventEnd()
    {
        // The cooldown is re-armed only after the quest ends, so at most one event quest runs at a
        // time.
        _eventQuestActivated = false;
        _coolDownCurrent = UnityEngine.Random.Range(_coolDownToEventMinimum, _coolDownToEventMaximum);
        CurrentBaseEventQuest.OnEndQuest -= CureBaseEventEnd;
    }

    void OnDestroy()
    {
        if (CurrentBaseEventQuest != null)
            CurrentBaseEventQuest.OnEndQuest -= CureBaseEventEnd;
    }
    #endregion
}
