/*
 * Runs a quest as a chain of EventQuestItem prefabs, spawning one at a time at its own position
 * and rotation. It advances when the current item reports success, showing the localized start
 * text each time an item spawns. A failed item ends the quest at once without rewards, while
 * running past the last item grants the gold and XP rewards. Either way OnEndQuest fires and the
 * quest object destroys itself.
 */
using UnityEngine;

public class EventQuestBase : MonoBehaviour
{
    #region Delegates and Events
    public delegate void OnEndQuestDelegate();
    public event OnEndQuestDelegate OnEndQuest;
    #endregion

    #region Enums 
    public enum EventQuestType
    {
        none,
        KillEnemy,
        type2,
        type3
    }
    #endregion

    #region Public Variables
    public EventQuestType questType;
    #endregion

    #region Private Variables
    [SerializeField]
    private EventQuestItem[] _eventQuestItemList;
    private EventQuestItem _currentQuestItem;
    private int _currentQuestItemNumber;

    [SerializeField]
    private string _textStart="Start text";

    [SerializeField]
    private int _rewardGold = 100;
    [SerializeField]
    private int _rewardXP = 100;


    public EventQuestItem[] EventQuestItemList
    {
        get { return _eventQuestItemList; }
        set { _eventQuestItemList = value; }
    }
    #endregion
    #region MonoBehaviour Callbacks

    void Start()
    {
        CureItemStartCheck();
    }

    void Update()
    {
        
    }
    #endregion

    #region Misc Methods
    private void CureItemStartCheck()
    {
        // With an empty item list, this completes on Start and grants the rewards.
        if (_currentQuestItemNumber < _eventQuestItemList.Length)
        {
            _currentQuestItem=Instantiate(_eventQuestItemList[_currentQuestItemNumber], transform.position, transform.rotation);
            _currentQuestItem.OnEndItem += CureItemEnd;
            var s = XLocalization.Get(_textStart);
            EventQuestUI.Instance.ShowTextUI(s);
        }
        else
        {
            OnBaseEnd(true);
        } 
    }
    /// <summary>
    /// Unsubscribes from and destroys the finished item before spawning the next one, so only one
    /// item exists at a time.
    /// </summary>
    public void CureItemEnd(bool result)
    {
        _currentQuestItem.OnEndItem -= CureItemEnd;
        Destroy(_currentQuestItem.gameObject);
        if (result)
        {
            _currentQuestItemNumber++;
            CureItemStartCheck();
        }
        else
        {
            OnBaseEnd(result);
        }
    }
    private void OnBaseEnd(bool completed)
    {
        if (completed)
        {
            AchievementsManager.AddXP(_rewardXP);
            AchievementsManager.AddGold(_rewardGold);
        }
        
        if (OnEndQuest != null)
            OnEndQuest();
        Destroy(gameObject);
    }
    #endregion
}
