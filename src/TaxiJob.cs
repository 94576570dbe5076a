/*
 * Runs a taxi quest through a series of start/end marker pairs. For each pair it spawns a random
 * foot passenger at the start marker. When the player's car comes close enough, the passenger
 * walks up and is deactivated as it boards. The end marker then appears, and the passenger is
 * dropped beside the car once the car is within 2 units of that marker. TrafficEventMaster events
 * track which car the player is in, and getting out mid-ride puts the passenger back outside. The
 * quest fails if the passenger dies, or if the car is destroyed during the ride, and succeeds
 * after the last pair.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiJob : MonoBehaviour
{
    [Serializable]
    public class DataPositions
    {
        public GameObject startPosition;
        public GameObject endPosition;
    }

    /// <summary>
    /// NONE: the passenger walks to the start marker. GO_TO_PASSENGER: the player is in a car and
    /// the passenger stands still. TAKE_PASSENGER: the passenger is aboard and the goal is the end
    /// marker.
    /// </summary>
    public enum STAGE_QUEST
    {
        NONE,
        GO_TO_PASSENGER,
        TAKE_PASSENGER
    }

    public DataPositions[] positions;

    private STAGE_QUEST stageQuest;
    private CharLife passenger_charLige;
    private CarLife passenger_Car;
    private Transform tr_playerCar, tr_passenger;
    private AICharacter botAIChar;
    private GTAThirdPersonCharacter _thirdPersonCharacter;
    private AICharacter _aiCharacter;
    private Transform _targetCar;

    /// <summary>
    /// Starts at -1 so that the first call to NextDataPositions selects index 0.
    /// </summary>
    private int indexPosition = -1;

    /// <summary>
    /// Advances to the next pair and hides every marker; Update shows the current pair's markers
    /// again. Past the last pair it wraps the index to 0 and returns false. For example, with 3
    /// pairs the fourth call returns false.
    /// </summary>
    private bool NextDataPositions()
    {
        indexPosition++;
        foreach (DataPositions pos in positions)
        {
            pos.startPosition.SetActive(false);
            pos.endPosition.SetActive(false);
        }
        if (indexPosition >= positions.Length)
        {
            indexPosition = 0;
            return false;
        }

        return true;
    }

    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += OnQuestComplate;

        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;

        // The first pair starts as soon as the component is enabled, so positions must be filled
        // and TrafficEventMaster.Instance must already exist.
        ActiveSubQuest();
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplate;

        TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
    }

    private void Update()
    {
        // This check runs before any stage is handled, so the passenger dying fails the quest at
        // every stage.
        if (passenger_charLige.CurrentHealth <= 0)
        {
            GetComponentInParent<BaseQuest>().Completed(false);
            return;
        }

        // The stages are tested with separate ifs rather than else-if, so a switch to
        // TAKE_PASSENGER is acted on in the same frame.
        if (stageQuest == STAGE_QUEST.NONE)
        {
            botAIChar.Follow(positions[indexPosition].startPosition.transform.position);

            if (!positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(true);

            if (positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(false);

            // tr_playerCar is set only while the player is in a car. It comes either from entering
            // a car or from _targetCar being carried over when a new pair starts.
            if (tr_playerCar)
            {
                if (PassangerGoToCar(tr_passenger, tr_playerCar))
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
            }
        }

        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            // Following its own position keeps the passenger in place while the player drives up.
            botAIChar.Follow(botAIChar.transform.position);

            if (!positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(true);

            if (positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(false);

            if (tr_playerCar)
            {
                if (PassangerGoToCar(tr_passenger, tr_playerCar))
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
            }
        }

        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(false);

            if (!positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(true);

            // Leaving the car moves the stage back to GO_TO_PASSENGER before passenger_Car is
            // cleared, so this branch checks the car the player is sitting in.
            if (passenger_Car.CurrentHealth <= 0)
            {
                GetComponentInParent<BaseQuest>().Completed(false);
                return;
            }

            // On arrival the passenger loses its arrow and map marker and gains a component that
            // removes it once the camera is far away. It is then placed beside the car, and the
            // next pair starts.
            if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= 2.0f)
            {
                Destroy(tr_passenger.gameObject.GetComponent<TargetArrowNPC>());
                tr_passenger.gameObject.AddComponent<IsCameraFarAwayThenDestroyNPC>();
                GetOutPassenger();

                var iom = tr_passenger.GetComponent<IndicateObjOnMap>();
                if (iom)
                {
                    iom.enabled = false;
                    // DestroyImmediate removes the map marker now, in this frame, rather than at
                    // the end of the frame.
                    DestroyImmediate(iom);
                }

                ActiveSubQuest();
            }
        }
    }

    /// <summary>
    /// Between 1.5 and 6 units, the passenger is steered straight at the car each frame. Within 1.5
    /// units it is deactivated, which means it has boarded, and true is returned. Beyond 6 units
    /// nothing happens.
    /// </summary>
    private bool PassangerGoToCar(Transform passanger, Transform car)
    {
        float distance = Vector3.Distance(tr_passenger.position, tr_playerCar.position);
        if (distance > 1.5f && distance <= 6.0f)
        {
            // Components are cached for the current passenger. ActiveSubQuest clears these caches
            // whenever a new passenger spawns.
            if (_thirdPersonCharacter == null)
                _thirdPersonCharacter = tr_passenger.GetComponent<GTAThirdPersonCharacter>();

            if (_aiCharacter == null)
                _aiCharacter = tr_passenger.GetComponent<AICharacter>();

            if (!_aiCharacter.enabled)
                _aiCharacter.enabled = true;

            _thirdPersonCharacter.Move((tr_playerCar.position - tr_passenger.position).normalized, false, false);

        }
        else if (distance <= 1.5f)
        {
            tr_passenger.gameObject.SetActive(false);
            tr_passenger.GetComponent<AICharacter>().enabled = true;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts the next pair. It resets the stage, then either completes the quest successfully when
    /// no pairs remain, or spawns a passenger and marks it with a map marker and a green arrow.
    /// _targetCar carries over a car the player already sits in, so the pickup works without
    /// getting in again.
    /// </summary>
    private void ActiveSubQuest()
    {
        stageQuest = STAGE_QUEST.NONE;

        // вкл. следующую позицию
        if (!NextDataPositions())
        {
            GetComponentInParent<BaseQuest>().Completed(true);
            return;
        }

        // Спавнить пассажира и поставить по координатам
        GameObject passanger = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        passanger.AddComponent<IndicateObjOnMap>();
        passenger_charLige = passanger.GetComponent<CharLife>();
        tr_passenger = passanger.transform;
        botAIChar = passanger.GetComponent<AICharacter>();
        _thirdPersonCharacter = null;
        _aiCharacter = null;

        tr_playerCar = _targetCar;

        if (tr_playerCar)
            passenger_Car = tr_playerCar.GetComponent<CarLife>();

        passanger.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;

        var tpc = passanger.GetComponent<GTAThirdPersonCharacter>();
        tpc.SetIsStandable(true);

        passanger.GetComponent<AICharacter>().enabled = true;
    }

    private void GetOutPassenger()
    {
        Vector3 car_pos = tr_playerCar.position;
        // Range(0, 100) yields 0 to 99, so values 0 to 50 give -1 and values 51 to 99 give 1. That
        // makes 51 of the 100 outcomes negative.
        float offsetDirection = UnityEngine.Random.Range(0, 100) <= 50 ? -1 : 1; // спавн справа или слева
        // Places the passenger 1.5 units along the car's right axis, with a negative offset
        // meaning the left side, and then reactivates it.
        tr_passenger.position = new Ray(car_pos, tr_playerCar.right).GetPoint(1.5f * offsetDirection);
        tr_passenger.gameObject.SetActive(true);
    }

    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        // Only the Player-tagged character counts. The car it enters becomes the taxi, and the
        // stage moves to GO_TO_PASSENGER.
        if (charLife.gameObject.tag == "Player")
        {
            _targetCar = carLife.transform;
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        // Getting out mid-ride drops the passenger beside the car and goes back to waiting.
        // Clearing tr_playerCar stops pickups in Update until the player enters a car again.
        if (charLife.gameObject.tag == "Player")
        {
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
        // Picks a random foot-passenger model from NpcAsset, clones it and moves the clone to the
        // given position.
        GameObject npcModel = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject npc = Instantiate(npcModel);
        npc.transform.position = position;

        return npc;
    }

    private void OnQuestComplate(bool state)
    {
        if (state)
        {
        }
    }
}
