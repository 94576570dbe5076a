/*
 * Moves a character into a car's driver seat and back out, using a state machine that FixedUpdate
 * steps through Work. In movingToDoor it chooses the enter point on the side of the car where the
 * character stands and runs there. It then snaps into entering, eases onto the seat, closes the
 * door and becomes sitting. Exit switches to exiting, which carries the character along with the
 * car until a countdown ends, restores its scale and destroys the component. CurrentCar must be
 * assigned before Start, because the setter caches the car Rigidbody and Start reads the car.
 * While sitting, the Animator is switched off after a second, and the renderers are hidden when
 * the camera is far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Класс управляет посадкой персонажа на водительское место машины и выходом из нее
/// </summary>
public class CharSitInCarController : MonoBehaviour
{
    // скрипт прикручивается к персонажу, находит CarSeatsSystem машины, двигается к ее двери, открывает ее и садится,
    // позиция сдвигается к нужной по состоянию, закрывается дверь
    public CarSeatsSystem CurrentCar
    {
        get => _currentCar;
        set
        {
            _currentCar = value;
            // The Rigidbody comes from the object holding CarLife above the seat system; Work uses
            // it for the vehicle adapter and for car velocity on exit.
            _carRigidbody = _currentCar.GetComponentInParent<CarLife>().GetComponent<Rigidbody>();
        }
    }
    public GTAVehicleAdapter Vehicle
    {
        get => _vehicle;
    }
    public CharState CurState
    {
        get => _curState;
        set
        {
            // Setting sitting through this setter fills in the seat, the default scale, the
            // vehicle adapter and HumanDriver, which the normal path sets in MoveCharToPoint
            // instead; any other state is only stored.
            if (value == CharState.sitting)
            {
                if (_pointToSeat == null)
                    _pointToSeat = CurrentCar.DriverSeatPlace;
                // A Vector3.zero value means the default scale has not been captured yet, so the
                // original size is recorded only once.
                if (defaultCharacterScale == Vector3.zero)
                    defaultCharacterScale = transform.localScale;
                transform.localScale = sittingCharacterScale;
                _vehicle = _carRigidbody.transform.GetComponent<GTAVehicleAdapter>();
                CurrentCar.HumanDriver = transform;
                SwitchCloth(false);
            }
            _curState = value;
        }
    }

    private CarSeatsSystem _currentCar;
    GTAThirdPersonCharacter _thisCharacter;

    Transform _pointToMove, _pointToSeat;
    Rigidbody _carRigidbody;
    CharState _curState;
    GTAVehicleAdapter _vehicle;
    bool _extreamMode;
    CarInteractiveDoor _doorForEnter;
    const float sittingScaleCooficent = 1.6f;
    Animator _characterAnimator;
    const float _stabilizationSitAnimationTime = 1;//время, чтобы анимации успели устояться при посадке, после чего аниматор отключается
    /// <summary>
    /// Meaning of the values: 0 means the countdown has not started, a positive value is the time
    /// at which to disable the Animator, and -1 means the Animator is already off.
    /// </summary>
    float timeForSwitchOffAnimator = 0;
    /// <summary>
    /// This is a countdown that drops by 2 per second of fixed time, and the position is blended
    /// only while it is below 1. Starting at 3 gives 1.5 s in total, of which the last 0.5 s moves
    /// the character.
    /// </summary>
    float _lerpPosToSeat = 1f;
    Vector3 defaultCharacterScale = Vector3.zero;
    Vector3 sittingCharacterScale = Vector3.one * 0.9f;
    /// <summary>
    /// The value 100 is 10 units squared, compared against sqrMagnitude so no square root is
    /// needed.
    /// </summary>
    const float _hideCharacterDistansePov2 = 100f;//если квадрат расстояния до камеры больше этого числа, то модель персонажа скрывается
    List<Renderer> _charRenders = new List<Renderer>(); //список скрытых рендеров персонажа
    bool _rendersEnabled = true;//если персонаж скрыт, то false
    private void Start()
    {
        _characterAnimator = GetComponent<Animator>();
        if (defaultCharacterScale == Vector3.zero)
            defaultCharacterScale = transform.localScale;
        _thisCharacter = GetComponent<GTAThirdPersonCharacter>();
        TrafficEventMaster.Instance.OnGetInTheCar(GetComponent<CharLife>(),CurrentCar.transform.root.GetComponent<CarLife>());
        InvokeRepeating("HideCharacterOnDistance", 1f, 1f);
    }
    void Update()
    {

        if (_curState == CharState.sitting)//персонаж посажен, держим его на сидении и через время отключаем аниматор
        {
            transform.position = _pointToSeat.position;
            transform.rotation = _pointToSeat.rotation;
            // For example, on entering sitting at time 5 the timer becomes 6; on the first step
            // after 6 the Animator is disabled and the timer is set to -1, so this does not
            // repeat.
            if (timeForSwitchOffAnimator == 0)
                timeForSwitchOffAnimator = Time.time + _stabilizationSitAnimationTime;
            else if (timeForSwitchOffAnimator > 0 && Time.time > timeForSwitchOffAnimator)
            {
                _characterAnimator.enabled = false;
                timeForSwitchOffAnimator = -1;
            }
        }
        else//включаем аниматор обратно и обнуляем таймер
        {
            // Leaving sitting from any nonzero timer state turns the Animator back on and resets
            // the countdown for the next seating.
            if (timeForSwitchOffAnimator != 0)
            {
                _characterAnimator.enabled = true;
                timeForSwitchOffAnimator = 0;
            }
        }
    }
    bool RendersEnabled
    {
        get => _rendersEnabled;
        set
        {
            // The early return stops _charRenders from collecting the same renderers twice.
            if (_rendersEnabled == value)
                return;
            if (!value)
            {
                GetComponent<CharLife>().enabled = false;
                Renderer[] renders = GetComponentsInChildren<Renderer>();
                foreach (Renderer render in renders)
                    if (render.enabled)
                    {
                        render.enabled = false;
                        _charRenders.Add(render);
                    }
            }
            else
            {
                GetComponent<CharLife>().enabled = true;
                foreach (Renderer render in _charRenders)
                    render.enabled = true;
                _charRenders.Clear();
                // Showing the character restarts the countdown, so while it is still seated the
                // Animator runs for one more second and is then disabled again.
                timeForSwitchOffAnimator = Time.time + _stabilizationSitAnimationTime;
                _characterAnimator.enabled = true;
            }
            _rendersEnabled = value;
        }
    }
    /// <summary>
    /// Called once a second by InvokeRepeating. A seated character farther than 10 units from the
    /// main camera is hidden, and any other case makes it visible.
    /// </summary>
    void HideCharacterOnDistance()
    {
        if (_curState == CharState.sitting)
            if ((Camera.main.transform.position - transform.position).sqrMagnitude > _hideCharacterDistansePov2)
            {
                RendersEnabled = false;
                return;
            }
        RendersEnabled = true;
    }
    private void FixedUpdate() => Work();
    /// <summary>
    /// The exit sequence starts only from sitting; in any other state the call just makes the
    /// character visible, registers an AI character with the pedestrian generator and raises the
    /// leave-car event.
    /// </summary>
    public void Exit(bool extreamMode = false)
    {
        RendersEnabled = true;
        if (GetComponent<AICharacter>())
            FootPassangersGenerator.Instance.AddExternalNPC(transform);
        TrafficEventMaster.Instance.OnGetOutTheCar(GetComponent<CharLife>(), CurrentCar.transform.root.GetComponent<CarLife>());
        if (CurState == CharState.sitting)//включаем одежду и видимость, переводим в состояние выхода, на большой скорости включаем экстрим режим
        {
            SwitchCloth();
            if (!CurrentCar.IsCharVisible)
                SwitchRenders();
            _curState = CharState.exiting;
            _extreamMode = false;
            _lerpPosToSeat = 3f;
            // A car speed above 5 units per second (squared value 25) shortens the exit countdown
            // from 3 to 1, which means 0.5 s instead of 1.5 s.
            if (CurrentCar.transform.root.GetComponent<Rigidbody>().velocity.sqrMagnitude > 25)
            {
                _extreamMode = true;
                _lerpPosToSeat = 1f;
            }
            _doorForEnter = CurrentCar.DriverDoor;
            if (_doorForEnter != null)
                _doorForEnter.IsOpened = true;

        }
    }

    /// <summary>
    /// Adds up the bone segments from head through neck, spine, hips and the left leg down to the
    /// foot, as a length for the character's body. The scale is then seat-to-roof distance divided
    /// by that length times 1.6, clamped to 0.5–1. For example, a roof distance of 1.2 and a length
    /// of 1.0 give 0.75 of the default scale.
    /// </summary>
    private void RecalcScaleMultiplier()
    {
        float dist = Vector3.Distance(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head).position,
            GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Neck).position);
        dist += Vector3.Distance(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Neck).position,
                    GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).position);
        dist += Vector3.Distance(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).position,
            GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips).position);
        dist += Vector3.Distance(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips).position,
           GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperLeg).position);
        dist += Vector3.Distance(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperLeg).position,
           GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftLowerLeg).position);
        dist += Vector3.Distance(GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftLowerLeg).position,
           GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftFoot).position);
        float res = Mathf.Clamp( CurrentCar.DistDriverSitPlaseToRoof / (dist * sittingScaleCooficent),0.5f,1f);
        sittingCharacterScale = defaultCharacterScale * res;
    }
    void Work()
    {

        if (CurrentCar != null)
        {
            if (_curState == CharState.movingToDoor)
                if (_pointToMove == null)
                {
                    RecalcScaleMultiplier();

                    // A negative local x relative to the car root means the character stands on
                    // the left side, so the driver door is used; otherwise it goes through the
                    // passenger side. This call only picks the point, and running starts on the
                    // next fixed step.
                    if (CurrentCar.transform.root.InverseTransformPoint(transform.position).x < 0)
                    {
                        _pointToMove = CurrentCar.DriverEnterPoint;
                        _doorForEnter = CurrentCar.DriverDoor;

                    }
                    else
                    {
                        _pointToMove = CurrentCar.DriverPassangerEnterPoint;
                        _doorForEnter = CurrentCar.DriverPassangerDoor;
                    }
                }
                else
                    MoveCharToPoint(_pointToMove);
            if (_curState == CharState.entering)
            {

                if (_pointToSeat == null)
                {
                    _pointToSeat = CurrentCar.DriverSeatPlace;
                }
                else
                    if (_lerpPosToSeat > 0)
                {
                    if (_lerpPosToSeat < 1)
                    {
                        // The seat position is the start of the blend and the current position the
                        // end, so as the countdown falls from 1 to 0 the character slides onto the
                        // seat. Because each step blends from the already moved position, the
                        // motion eases in.
                        transform.position = Vector3.Lerp(_pointToSeat.position, transform.position, _lerpPosToSeat);
                        transform.rotation = Quaternion.Lerp(_pointToSeat.rotation, transform.rotation, _lerpPosToSeat);
                    }
                    _lerpPosToSeat -= Time.fixedDeltaTime * 2f;
                }
                else
                {
                    if (_doorForEnter != null)
                        _doorForEnter.IsOpened = false;
                    // Entering through the passenger-side door also closes the driver door.
                    if (_doorForEnter != null && CurrentCar.DriverPassangerDoor != null && _doorForEnter.GetInstanceID() == CurrentCar.DriverPassangerDoor.GetInstanceID())
                        if (CurrentCar.DriverDoor != null)
                            CurrentCar.DriverDoor.IsOpened = false;
                    transform.position = _pointToSeat.position;
                    transform.rotation = _pointToSeat.rotation;
                    // The field is assigned directly, bypassing the CurState setter, because
                    // MoveCharToPoint has already set HumanDriver, the scale and the vehicle
                    // adapter.
                    _curState = CharState.sitting;
                    SwitchCloth(false);
                    if (!CurrentCar.IsCharVisible)
                        SwitchRenders(false);


                }
            }
            if (_curState == CharState.exiting)
            {
                if (_pointToSeat == null)
                {
                    _pointToSeat = CurrentCar.DriverEnterPoint;
                }
                else
                if (_lerpPosToSeat > 0)
                {
                    if (_lerpPosToSeat < 1)
                        transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, transform.eulerAngles.y, 0), transform.rotation, _lerpPosToSeat);
                    // Adding the car velocity each step keeps the character moving with a car that
                    // is driving during the exit.
                    transform.position += _carRigidbody.velocity * Time.fixedDeltaTime;
                    _lerpPosToSeat -= Time.fixedDeltaTime * 2f;
                }
                else
                {
                    // HumanDriver is cleared only if it still points to this character, since
                    // another character may have taken the seat.
                    if (transform == CurrentCar.HumanDriver)
                        CurrentCar.HumanDriver = null;
                    _curState = CharState.exitComplited;
                    transform.localScale = defaultCharacterScale;
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    _thisCharacter.SitInCar(null);
                    // Above 1 unit per second, the character is pushed one unit out to the side it
                    // is on, made non-standable, and every child Rigidbody is given the car's
                    // velocity. At lower speeds only the door is closed.
                    if (_carRigidbody.velocity.sqrMagnitude > 1)
                    {
                        if (CurrentCar.transform.root.InverseTransformPoint(transform.position).x < 0)
                        {
                            transform.position -= (CurrentCar.transform.root.right* 1);
                        }
                        else
                        {
                            transform.position += (CurrentCar.transform.root.right* 1);
                        }
                        _thisCharacter.SetIsStandable(false);
                        Rigidbody[] rbs = _thisCharacter.transform.GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody rb in rbs)
                            rb.velocity = _carRigidbody.velocity;
                    }
                    else if (_doorForEnter != null)
                        _doorForEnter.IsOpened = false;
                    // The component removes itself once the exit finishes, so each new entry needs
                    // a fresh one.
                    Destroy(this);
                }
            }
        }
    }
    void SwitchCloth(bool switchOn=true)//оффает всю одежду чтобы была ровной
    {
        // Cloth on inactive children is included, but only cloth objects that also carry a
        // SkinnedMeshRenderer are toggled.
        Cloth[] clithes = transform.GetComponentsInChildren<Cloth>(true);
        foreach (Cloth cloth in clithes)
            if (cloth.transform.GetComponent<SkinnedMeshRenderer>())
            {
                cloth.transform.GetComponent<SkinnedMeshRenderer>().enabled = switchOn;
                cloth.enabled = switchOn;
            }
    }
    void SwitchRenders(bool switchOn = true)
    {
        // Unlike RendersEnabled, this switches every renderer, including inactive ones, and keeps
        // no record of earlier states.
        Renderer[] renders = transform.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer render in renders)
            render.enabled = switchOn;
    }
    void MoveCharToPoint(Transform point)//бег к двери
    {
        // Beyond a squared distance of 0.4 (about 0.63 units) the character walks straight toward
        // the point. Closer than that, it turns toward point.forward, and once that direction is
        // mostly ahead of it (local z above 0.8) it snaps into entering.
        Vector3 toPoint = point.position - transform.position;
        float dist = toPoint.sqrMagnitude;
        Vector3 normDir = Vector3.zero;
        if (dist > 0.4f)
        {
            normDir = toPoint.normalized;
        }
        else
        {
            normDir = point.forward;
            if (transform.InverseTransformVector(point.forward).z > 0.8f)
            {
                normDir = Vector3.zero;
                // If another driver is present and not yet seated, this attempt gives up by
                // destroying itself. A seated driver is ejected through SitInCar(null), and this
                // character takes over the seat.
                if (CurrentCar.HumanDriver)
                    if (CurrentCar.HumanDriver.GetComponent<CharSitInCarController>().CurState != CharState.sitting)
                    {
                        Destroy(this);
                        return;
                    }
                if (CurrentCar.HumanDriver)
                    CurrentCar.HumanDriver.GetComponent<GTAThirdPersonCharacter>().SitInCar(null);
                CurrentCar.HumanDriver = this.transform;
                _curState = CharState.entering;
                transform.localScale = sittingCharacterScale;
                _lerpPosToSeat = 3f;
                _vehicle = _carRigidbody.transform.GetComponent<GTAVehicleAdapter>();
                if (_doorForEnter != null)
                    _doorForEnter.IsOpened = true;
                Vector3 forwardOrt = point.forward;
                forwardOrt.y = 0;
                forwardOrt.Normalize();
                if (forwardOrt.y == 0)
                    transform.forward = forwardOrt;
                transform.position = point.position;
                _thisCharacter.SitInCar(CurrentCar.transform.root);
            }
        }
        // Move is called on every step; after arrival the zero direction stops the character.
        _thisCharacter.Move(normDir, false, false);
    }
    void OnAnimatorIK()
    {
        // Only when seated does the head look one unit ahead along the car's forward direction.
        if (_curState != CharState.sitting)
            return;
        _characterAnimator.SetLookAtPosition(_characterAnimator.GetBoneTransform(HumanBodyBones.Head).position + CurrentCar.transform.root.forward);
        _characterAnimator.SetLookAtWeight(1);


    }
    public enum CharState
    {
        movingToDoor, entering, sitting, exiting, exitComplited, cancel, gettingIn
    }
}
