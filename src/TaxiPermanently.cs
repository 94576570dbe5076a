/*
 * Runs an endless taxi job. A random foot passenger spawns at the start marker of the current
 * positions entry and walks into the player's car once it is close. The player then drives to the
 * end marker and is paid money in gold. After delayNextCar seconds the next entry is used,
 * wrapping back to the first. The player's car is tracked through the TrafficEventMaster get-in
 * and get-out events, and stageQuest moves from NONE (player on foot) to GO_TO_PASSENGER (player
 * in a car) to TAKE_PASSENGER (passenger aboard). A minimap mark follows the passenger until
 * pickup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiPermanently : MonoBehaviour
{
    public enum STAGE_QUEST
    {
        NONE = 0,
        GO_TO_PASSENGER = 1,
        TAKE_PASSENGER = 2
    }

    [SerializeField]
    private Sprite taxiSprite;

    private MiniMapMark taxiMiniMapMark;
    private Transform targetForMinimap;
 
    /// <summary>
    /// Each entry needs both markers, because NextDataPositions toggles every one of them.
    /// </summary>
    public DataPositions[] positions;

    /// <summary>
    /// Starts at -1 so the first NextDataPositions call selects entry 0.
    /// </summary>
    private int indexPosition = -1;

    public int money = 100;

    /// <summary>
    /// Radius around the end marker within which the drop-off happens.
    /// </summary>
    [SerializeField]
    private float distanceToCar = 5f;
    public float delayNextCar = 5f;
    public string idMessageComplite = "GoldEarned";

    private bool isWaitNextCar = false;
    private float lastTimeWaitNextCar = 0f;
    private STAGE_QUEST stageQuest = STAGE_QUEST.NONE;
    private CharLife passenger_charLige;
    private CarLife passenger_Car;
    private Transform tr_playerCar;
    private Transform tr_passenger;
    private AICharacter botAIChar;
    private GTAThirdPersonCharacter _thirdPersonCharacter;
    private AICharacter _aiCharacter;
    private Transform _mainCamera;
    private float _lastTimeFindDisatanceToPassanger;
    private Transform _targetCar;

    /// <summary>
    /// The first passenger spawns on enable, so positions must not be empty and
    /// TrafficEventMaster.Instance must exist by then.
    /// </summary>
    private void OnEnable()
    {
        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;

        ActiveSubQuest();
    }

    private void OnDisable()
    {
        if (TrafficEventMaster.Instance)
        {
            TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
            TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
        }
    }

    /// <summary>
    /// Callback given to MiniMapMarksController.RequestMark. It styles the received mark and points
    /// it at the current target.
    /// </summary>
    private void SetMinimapMark(MiniMapMark m)
    {
        m.migaet = false;
        taxiMiniMapMark = m;

        if (taxiSprite != null)
            taxiMiniMapMark.GetComponent<Image>().sprite = taxiSprite;

        taxiMiniMapMark.Target = targetForMinimap;
        taxiMiniMapMark.SetColor(Color.white);
    }

    private void Update()
    {
        // While targetForMinimap is null, the mark is left as it is.
        if (targetForMinimap != null)
            if (taxiMiniMapMark == null) MiniMapMarksController.RequestMark(SetMinimapMark);
            else
            {
                taxiMiniMapMark.Target = targetForMinimap;
                taxiMiniMapMark.SetColor(Color.white);
            }

        // The wait also covers the frames after a drop-off. Returning early keeps the rest of
        // Update from running on the finished passenger.
        if (isWaitNextCar)
        {
            lastTimeWaitNextCar += Time.deltaTime;
            if (lastTimeWaitNextCar >= delayNextCar)
            {
                lastTimeWaitNextCar = 0f;
                isWaitNextCar = false;
                ActiveSubQuest();
            }
            return;
        }

        // A missing or dead passenger: the next one spawns after delayNextCar.
        if (passenger_charLige == null || passenger_charLige.CurrentHealth <= 0f)
        {
            isWaitNextCar = true;
            return;
        }
        
        // Stage checks are separate ifs, so a switch to TAKE_PASSENGER is handled in that same
        // frame. In NONE the passenger is sent to follow the start marker.
        if (stageQuest == STAGE_QUEST.NONE)
        {
            targetForMinimap = tr_passenger;
            botAIChar.Follow(positions[indexPosition].startPosition.transform);
            if (!positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(false);
            if (tr_playerCar && PassangerGoToCar(tr_passenger, tr_playerCar)) stageQuest = STAGE_QUEST.TAKE_PASSENGER;
        }
        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            targetForMinimap = tr_passenger;
            // The passenger follows its own transform rather than the start marker.
            botAIChar.Follow(botAIChar.transform);
            if (!positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(false);
            if (tr_playerCar && PassangerGoToCar(tr_passenger, tr_playerCar)) stageQuest = STAGE_QUEST.TAKE_PASSENGER;
        }
        // Markers swap and the minimap target is cleared only on the first frame of this stage.
        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(false);

            if (!positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(true);
                targetForMinimap = null;
            }

            //неудача!!!
            if (passenger_Car.CurrentHealth <= 0f)
            {
                // Back in NONE, the proximity block below may show the hidden passenger again once
                // the camera is within 50 units.
                stageQuest = STAGE_QUEST.NONE;
                return;
            }

            // At drop-off the passenger loses its arrow and gets IsCameraFarAwayThenDestroyNPC, so
            // it is destroyed once the camera is 40 units away. It is then placed beside the car
            // and shown.
            if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= distanceToCar)
            {
                //по приезду на место
                Destroy(tr_passenger.gameObject.GetComponent<TargetArrowNPC>());
                tr_passenger.gameObject.AddComponent<IsCameraFarAwayThenDestroyNPC>();
                GetOutPassenger();

                IndicateObjOnMap indicateObjOnMap = tr_passenger.GetComponent<IndicateObjOnMap>();

                if (indicateObjOnMap)
                {
                    indicateObjOnMap.enabled = false;
                    // The indicator is disabled first, then removed immediately rather than at the
                    // end of the frame.
                    DestroyImmediate(indicateObjOnMap);
                }

                positions[indexPosition].endPosition.SetActive(false);
                AchievementsManager.AddGold(money);

                // The notification is shown only when AchievementsUI exists. The gold is added
                // either way.
                if (AchievementsUI.Instance)
                    UINotification.ShowNotification(null, XLocalization.Get(idMessageComplite) + " " + money.ToString(), 3, false, AchievementsUI.Instance.ShowProfileWindow, UINotificationParameters.TopSmall);

                isWaitNextCar = true;
            }
        }

        // Every 0.3 seconds before pickup, the passenger is hidden beyond 50 units from the camera
        // (2500 is 50 squared) and shown again within that range.
        if (stageQuest == STAGE_QUEST.NONE || stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            _lastTimeFindDisatanceToPassanger += Time.deltaTime;

            if (_lastTimeFindDisatanceToPassanger >= 0.3f)
            {
                _lastTimeFindDisatanceToPassanger = 0f;

                if (tr_passenger)
                {
                    if (!_mainCamera)
                        _mainCamera = Camera.main.transform;

                    if (tr_passenger.gameObject.activeSelf)
                    {
                        if (((_mainCamera.position - tr_passenger.position).sqrMagnitude) > 2500f)
                            tr_passenger.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (((_mainCamera.position - tr_passenger.position).sqrMagnitude) <= 2500f)
                            tr_passenger.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Measures between the tr_passenger and tr_playerCar fields, which are the transforms both
    /// callers pass. For example, at 4 units the passenger steps toward the car, at 1.5 or less it
    /// is hidden as boarded and true is returned, and beyond 6 nothing happens.
    /// </summary>
    private bool PassangerGoToCar(Transform passanger, Transform car)
    {
        float dis = Vector3.Distance(tr_passenger.position, tr_playerCar.position);
        if (dis > 1.5f && dis <= 6f)
        {
            if (_thirdPersonCharacter == null)
                _thirdPersonCharacter = tr_passenger.GetComponent<GTAThirdPersonCharacter>();

            if (_aiCharacter == null)
                _aiCharacter = tr_passenger.GetComponent<AICharacter>();

            if (_aiCharacter.enabled == false)
                _aiCharacter.enabled = true;

            _thirdPersonCharacter.Move((tr_playerCar.position - tr_passenger.position).normalized, false, false);
        }
        else
          if (dis <= 1.5f)
        {
            tr_passenger.gameObject.SetActive(false);
            tr_passenger.GetComponent<AICharacter>().enabled = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides every marker, then advances. Past the last entry it wraps to 0 and returns false, so
    /// with 3 entries the index goes 2, then 0.
    /// </summary>
    private bool NextDataPositions()
    {
        indexPosition += 1;

        foreach (DataPositions item in positions)
        {
            item.startPosition.SetActive(false);
            item.endPosition.SetActive(false);
        }

        if (indexPosition >= positions.Length)
        {
            indexPosition = 0;
            return false;
        }

        return true;
    }

    private void ActiveSubQuest()
    {
        stageQuest = STAGE_QUEST.NONE;

        //для повторения по кругу
        if (!NextDataPositions())
            indexPosition = 0;

        GameObject passenger = SpawnHuman(positions[indexPosition].startPosition.transform.position);

        passenger_charLige = passenger.GetComponent<CharLife>();
        tr_passenger = passenger.transform;
        botAIChar = passenger.GetComponent<AICharacter>();
        // Cleared so that PassangerGoToCar fetches the components of the new passenger.
        _thirdPersonCharacter = null;
        _aiCharacter = null;

        tr_playerCar = _targetCar;

        if (tr_playerCar)
            passenger_Car = tr_playerCar.GetComponent<CarLife>();

        passenger.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;
        passenger.GetComponent<GTAThirdPersonCharacter>().SetIsStandable(true);
        passenger.GetComponent<AICharacter>().enabled = true;
    }

    /// <summary>
    /// Random.Range(0, 100) gives 0 to 99, and 51 of those values are 50 or below, so the passenger
    /// is placed 1.5 units to the car's left slightly more often than to its right.
    /// </summary>
    private void GetOutPassenger()
    {
        Vector3 carPos = tr_playerCar.position;
        float dirSide = ((Random.Range(0, 100) <= 50) ? -1 : 1);
    
        tr_passenger.transform.position = new Ray(carPos, tr_playerCar.right).GetPoint(1.5f * dirSide);
        tr_passenger.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the player's entering counts. Entering any car sets GO_TO_PASSENGER, whatever the
    /// current stage.
    /// </summary>
    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        if (charLife.gameObject.tag == "Player")
        {
            _targetCar = carLife.transform;
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;

            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    /// <summary>
    /// Leaving the car with a passenger aboard puts the passenger out beside it and returns to
    /// GO_TO_PASSENGER.
    /// </summary>
    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        if (charLife.gameObject.tag == "Player")
        {
            _targetCar = null;

            if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                GetOutPassenger();
                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }

            passenger_Car = null;
            tr_playerCar = null;
        }
    }

    private GameObject SpawnHuman(Vector3 position)
    {
        // Uses a random NPC of the foot-passenger type from NpcAsset.
        GameObject npcModel = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject npc = Instantiate(npcModel);
        npc.transform.position = position;

        return npc;
    }

    /// <summary>
    /// One trip: the pickup marker and the drop-off marker, both activated and deactivated by the
    /// quest.
    /// </summary>
    [System.Serializable]
    public class DataPositions
    {
        public GameObject startPosition;
        public GameObject endPosition;
    }
}
