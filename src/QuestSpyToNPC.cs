/*
 * Runs a tailing quest in which the NPC moves along its RunningToPath route and the player must
 * keep a middle distance from it. Each frame, Update finds the "Player" tagged object, shows the
 * distance on a slider, sorts it into a zone with GetTypeDistance and times how long the player
 * stays in that zone. Reaching the route's end point completes the quest successfully. Coming very
 * close fails it after 3 seconds, and staying too close or too far for timeZone seconds fails it
 * at once, with the NPC attacking the player in each failure case. Start builds the slider and
 * message UI from Resources and marks them and the NPC with IsQuestCompleteThenDestroyGO.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.Events;

[RequireComponent(typeof(RunningToPath), typeof(AICharacter))]
public class QuestSpyToNPC : MonoBehaviour
{
    /// <summary>
    /// Zones of player distance, ordered from far to very close, with DefaultDistance as the
    /// allowed band between them.
    /// </summary>
    private enum TypeDistance
    {
        FarDistance = 0,
        CloseDistance = 1,
        VeryCloseDistance = 2,
        DefaultDistance = 3
    }

    /// <summary>
    /// Beyond _distanceFarAlert the player is too far; under _distanceCloseAlert the player is too
    /// close. _distanceFarAlert is also the slider's maximum.
    /// </summary>
    [SerializeField]
    public float _distanceFarAlert = 30f, _distanceCloseAlert = 10f;

    /// <summary>
    /// Seconds the player may stay in the close or far zone before the quest fails.
    /// </summary>
    [SerializeField]
    private float timeZone = 10f;

    private AICharacter _aiCharacter;
    private RunningToPath _runningToPath;
    private Transform _player;

    private const string _tagPlayer = "Player";
    private const string _msgVeryClose = "You are too close";
    private const string _msgVeryFar = "You are too far";
    private const string _msgNoticed = "You were seen";
    private const string _msLostTarget = "You have lost your target";
    private const string _prefabNameMessage = "CanvasTextMessage";
    private const string _canvasSliderPrefab = "CanvasSlider";
    private const string bottomMsg = "Spy_BottomMessage";

    /// <summary>
    /// Time spent in the current zone, reset whenever the zone changes.
    /// </summary>
    private float lastTimeZone = 0f;
    /// <summary>
    /// Starts as FarDistance (enum value 0), so a first frame in the far zone counts as no change
    /// and starts timing immediately.
    /// </summary>
    private TypeDistance lastTypeDistance;
    private GameObject _goMessage;
    private Slider _slider;
    private Text _textMessage;

    private void OnEndPoint(Transform point)
    {
        HideMessage();
        CompleteQuest(true);
        enabled = false;
    }

    private void Start()
    {
        _aiCharacter = GetComponent<AICharacter>();
        _runningToPath = GetComponent<RunningToPath>();
        _runningToPath.onEnterEndPoint.AddListener(OnEndPoint);
        // The slider shows the raw distance on a 0 to _distanceFarAlert scale.
        _slider = Instantiate(Resources.Load<GameObject>(_canvasSliderPrefab)).GetComponentInChildren<Slider>();
        _slider.maxValue = _distanceFarAlert;
        _slider.transform.root.gameObject.AddComponent<IsQuestCompleteThenDestroyGO>();
        
        if (!GetComponent<IsQuestCompleteThenDestroyGO>()) gameObject.AddComponent<IsQuestCompleteThenDestroyGO>();

        _goMessage = Instantiate(Resources.Load<GameObject>(_prefabNameMessage));
        _goMessage.AddComponent<IsQuestCompleteThenDestroyGO>();
        // _textMessage is the child Text named by bottomMsg. If none matches, it stays null.
        Text[] allText = _goMessage.GetComponentsInChildren<Text>();

        foreach (var item in allText)
            if (item.gameObject.name == bottomMsg) _textMessage = item;
    }

    private void FaileQuest()
    {
        enabled = false;
        HideMessage();
        CompleteQuest(false);
    }

    /// <summary>
    /// Latched on the first very-close frame so that Update does nothing while the delayed
    /// FaileQuest is pending.
    /// </summary>
    private bool isWayteClose = false;
    private void Update()
    {
        if (isWayteClose) return;

        if (transform == null) CompleteQuest(false);

        if (_player == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag(_tagPlayer);
            if (player == null) return;
            
            _player = player.transform;
        }

        if (_slider) _slider.value = (_player.position - transform.position).magnitude;

        // _player is only assigned when a "Player" tagged object exists; before that, Update
        // returns early above.
        TypeDistance typeDistance = GetTypeDistance(_player);

        // Hiding on a zone change lets ShowMessage write the new zone's text, because it only
        // updates a hidden message.
        if (lastTypeDistance != typeDistance)
        {
            lastTypeDistance = typeDistance;
            lastTimeZone = 0f;
            HideMessage();
            print(typeDistance.ToString());
        }
        else lastTimeZone += Time.deltaTime;
        
        switch (typeDistance)
        {
            case TypeDistance.VeryCloseDistance:
                {
                    isWayteClose = true;
                    _runningToPath.enabled = false;
                    _aiCharacter.Attack(_player);
                    // The countdown object inside the message UI is hidden, and the quest fails 3
                    // seconds later through Invoke.
                    ShowMessage(2);
                    _goMessage.GetComponentInChildren<TimerCloseQuest>().gameObject.SetActive(false);
                    Invoke("FaileQuest", 3f);
                }
                break;
            case TypeDistance.CloseDistance:
                {
                    // With timeZone 10, the warning shows for 10 seconds in this zone, and the
                    // next frame fails the quest.
                    if (lastTimeZone < timeZone) ShowMessage(0);
                    else
                    {
                        enabled = false;
                        _runningToPath.enabled = false;
                        _aiCharacter.Attack(_player);
                        HideMessage();
                        ShowMessage(2);
                        CompleteQuest(false);
                        return;
                    }
                }
                break;
            case TypeDistance.DefaultDistance:
                break;
            case TypeDistance.FarDistance:
                {
                    if (lastTimeZone < timeZone) ShowMessage(1);
                    else
                    {
                        enabled = false;
                        _runningToPath.enabled = false;
                        _aiCharacter.Attack(_player);
                        HideMessage();
                        ShowMessage(3);
                        CompleteQuest(false);
                        enabled = false;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Compares squared distances, so the 5f threshold means about 2.24 units. With the defaults,
    /// under 10 is close, over 30 is far and anything between is the default zone. Very close must
    /// be tested first because it also lies inside the close range.
    /// </summary>
    private TypeDistance GetTypeDistance(Transform target)
    {
        if ((transform.position - target.position).sqrMagnitude < 5f) return TypeDistance.VeryCloseDistance;
        if ((transform.position - target.position).sqrMagnitude < _distanceCloseAlert * _distanceCloseAlert) return TypeDistance.CloseDistance;
        if ((transform.position - target.position).sqrMagnitude > _distanceFarAlert * _distanceFarAlert) return TypeDistance.FarDistance;
        return TypeDistance.DefaultDistance;
    }

    private void HideMessage()
    {
        _goMessage.SetActive(false);
    }

    /// <summary>
    /// Codes 0 to 3 select the too-close, too-far, seen and lost-target texts, which are passed
    /// through XLocalization.
    /// </summary>
    private void ShowMessage(int typeMessage)
    {
        if (!_goMessage.activeSelf)
        {
            string message = string.Empty;

            switch (typeMessage)
            {
                case 0: message = _msgVeryClose; break;
                case 1: message = _msgVeryFar; break;
                case 2: message = _msgNoticed; break;
                case 3: message = _msLostTarget; break;
            }

            _textMessage.text = XLocalization.Get(message);
            _goMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Reports the result to whichever BaseQuest is found in the scene. Nothing happens if there is
    /// none.
    /// </summary>
    private void CompleteQuest(bool state)
    {
        BaseQuest quest = FindObjectOfType<BaseQuest>();
        if (quest) quest.Completed(state);
    }
}
