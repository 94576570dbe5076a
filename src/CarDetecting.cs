/*
 * Each frame, sets the PlayerState singleton's flags for the car-enter and pick-up buttons from
 * what is near the character. If a SitInCarController is attached, the car button is forced on and
 * pick-up off. If a pick-up controller exists, only the car button is cleared. Otherwise a nearby
 * slow pickable object enables pick-up, and, when _canSitInCar allows it, a nearby StayCar or a
 * slow car outside a race enables the car button. The character component is fetched in Start and
 * the transform is cached in Awake.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Класс проверяет находится ли персонаж возле машины или поднимаемого объекта
/// </summary>
public class CarDetecting : MonoBehaviour
{
    GTAThirdPersonCharacter _character;
    [SerializeField] bool _canSitInCar = true;
    Transform m_transform;
    private void Start()=>
        _character = GetComponent<GTAThirdPersonCharacter>();
    private void Awake() =>
        m_transform = GetComponent<Transform>();
    void Update()
    {
        if (_character.SitInCarController != null)
        {
            PlayerState.Instance.isCarEnterBtnActive = true;
            PlayerState.Instance.isPickUpObjectBtnActive = false;
            return;
        }
        // The pick-up flag is left as it was, and no distance checks run.
        if (_character.PickUpObjectController != null)
        {
            PlayerState.Instance.isCarEnterBtnActive = false;
            return;
        }



        // This runs before the car checks so that the pick-up flag is refreshed even when a car
        // match returns early.
        FindPickableObject();//ищем поднимаемый объект рядом
        if (_canSitInCar)
        {
            // A StayCar within 3.5 units is enough on its own, without the speed and race checks
            // that RCC cars get below.
            if (StayCar.CompareDistanceToCar(m_transform.position, 3.5f))//проверяем дистанцию до всех StayCar
            {
                PlayerState.Instance.isCarEnterBtnActive = true;
                return;
            }
            var tra = RCC_CarControllerV3.CompareDistanceToCar(m_transform.position, 3.5f);
            if (tra)
            {
                // The car must be moving slower than 1 unit per second before entry is offered.
                if (tra.GetComponentInParent<Rigidbody>().velocity.magnitude < 1)
                {
                    if (!tra.GetComponentInParent<Quest.Racing.CarRacing>())//чтобы нельзя было запрыгивать в гонку на машине
                    {
                        {
                            PlayerState.Instance.isCarEnterBtnActive = true;
                            return;
                        }
                    }
                }
            }
        }
        // Every path where no car qualifies ends here, including when _canSitInCar is false.
        PlayerState.Instance.isCarEnterBtnActive = false;
    }
    void FindPickableObject()
    {
        if (_character != null && _character.CanPickUpObjects)
        {
            // The same 3.5 unit radius and the same below-1 speed rule as for cars apply here;
            // anything else clears the flag at the end.
            var tra = PickableObject.CompareDistanceToPickableObjects(m_transform.position, 3.5f);
            if (tra)
            {
                if (tra.GetComponentInParent<Rigidbody>().velocity.magnitude < 1)
                {
                    PlayerState.Instance.isPickUpObjectBtnActive = true;
                    return;
                }
            }
        }
        PlayerState.Instance.isPickUpObjectBtnActive = false;
    }
}
