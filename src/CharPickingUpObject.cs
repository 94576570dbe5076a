/*
 * Walks a character to the pickable object in CurrentObject, lifts it, carries it and throws or
 * drops it. FixedUpdate runs Work, which moves through none, lifting, holding and throwing in
 * _pickingState. GetPicked starts a coroutine that waits a delay and then either attaches the
 * object to a parent transform or releases it. While attached, physics on the object is off and
 * LateUpdate places it each frame. Release restores physics, applies an impulse and destroys this
 * component, so each pick-up uses a fresh instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;

public class CharPickingUpObject : MonoBehaviour
{
    /// <summary>
    /// Work and ThrowObject move the state from none to lifting, holding, throwing and back to
    /// none.
    /// </summary>
    public enum PickingState
    {
        none,
        lifting,
        holding,
        throwing,
        pickingUpCanseled,
        gettingBy
    }

    private PickableObject       _currentObject;
    private GameObject           _pickedObject;
    private Transform              _pointToMove;
    /// <summary>
    /// Object yaw relative to the holder's root at attach time, kept by LateUpdate.
    /// </summary>
    private Vector3                    _initialRotation = new Vector3();
    /// <summary>
    /// Half the object-to-parent offset at attach time; LateUpdate blends it toward
    /// CurrentObject.Offset.
    /// </summary>
    private Vector3                    _initialOffset = Vector3.zero;

    private GTAThirdPersonCharacter _thisCharacter;

    private Transform              _parent;
    private Transform               _lastParent;

    private PickingState _pickingState;

    /// <summary>
    /// _pickUpDelay waits before attaching and _throwAwayDelay before releasing. _pickUpTime starts
    /// both countdowns and sets the animator trigger to fire _pickUpTime minus the delay after
    /// attach, which is 1.1 s with the defaults.
    /// </summary>
    [SerializeField] private float  _pickUpDelay = 2.2f;
    [SerializeField] private float  _throwAwayDelay = 0.8f;
    [SerializeField] private float  _pickUpTime = 3.3f;

    /// <summary>
    /// The countdowns are set only in Start, so each runs once per component instance. lerp is the
    /// blend weight that LateUpdate decays toward 0.
    /// </summary>
    float lerpThrowing;
    float lerpPickingUp;
    float lerp = 1f;

    public PickableObject CurrentObject
    {
        get { return _currentObject; }
        set { _currentObject = value; }
    }
    public GameObject PickedObject
    {
        get { return _pickedObject; }
        set { _pickedObject = value; }
    }
    public PickingState PickingUpState
    {
        get { return _pickingState; }
    }
    public float PickUpDelay
    {
        get {return _pickUpDelay; }
    }

    void Start()
    {
        _thisCharacter = GetComponent<GTAThirdPersonCharacter>();

        lerpThrowing = _pickUpTime;
        lerpPickingUp = _pickUpTime;
    }

    void FixedUpdate()
    {
        Work();
    }

    /// <summary>
    /// Moving to point where char look's straight at object.
    /// </summary>
    /// <param name="point"></param>
    private void MoveCharToPoint(Transform point)
    {
        // The sqrMagnitude test against 0.3 means the character counts as arrived within about
        // 0.55 units.
        Vector3 vec = point.position - transform.position;

        float dist = vec.sqrMagnitude;

        Vector3 move = Vector3.zero;

        if (dist > 0.3f)
        {
            // Normalized so walking speed does not depend on the remaining distance.
            move = vec.normalized;
        }
        else
        {
            // Near the point, the character steps along point.forward until that direction lies
            // mostly ahead of it. With unit scale, a local z above 0.8 means within about 37
            // degrees.
            move = point.forward;
            if (transform.InverseTransformVector(point.forward).z > 0.8f)
            {
                move = Vector3.zero;
                _pickingState = PickingState.lifting;

                Vector3 dir = point.forward;
                dir.y = 0;                                          // For grater vectors' diff
                dir.Normalize();

                if (dir.y == 0)
                    transform.forward = dir;

                // Snaps to the exact point and heading so the pick-up call starts from a fixed
                // pose.
                transform.position = point.position;
                _thisCharacter.PickUpObject(CurrentObject.transform);
            }
        }

        // Also runs with a zero vector once aligned, which stops the character.
        _thisCharacter.Move(move, false, false);

    }

    /// <summary>
    /// Only a held object can be thrown. The state becomes throwing at once, while the release
    /// itself waits _throwAwayDelay.
    /// </summary>
    public void ThrowObject()
    {
        if (PickingUpState != PickingState.holding)
            return;

        GetPicked(null);
        _pickingState = PickingState.throwing;
    }

    private void Work()
    {
        // Nothing happens until a caller assigns CurrentObject.
        if (CurrentObject != null)
        {
            switch(_pickingState)
            {
                case PickingState.none:
                    {
                        // The target point is computed on the first tick and walked to from the
                        // next tick on.
                        if (_pointToMove == null)
                        {
                            _pointToMove = FindPointToMove(CurrentObject);
                        }
                        else
                        {

                            MoveCharToPoint(_pointToMove);
                        }
                        break;
                    }

                case PickingState.lifting:
                    {
                        // Lifting lasts _pickUpTime seconds of fixed steps, 3.3 s by default,
                        // before the object counts as held.
                        if (lerpPickingUp > 0)
                            lerpPickingUp -= Time.fixedDeltaTime;
                        else
                        {
                            _pickingState = PickingState.holding;
                            PickedObject = CurrentObject.gameObject;
                        }

                        // Moves the character by the object's Rigidbody velocity so it follows the
                        // object; the object needs a Rigidbody on its own GameObject.
                        transform.position += CurrentObject.gameObject.GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;

                        break;
                    }

                case PickingState.throwing:
                    {
                        // Counts down at double rate, 3.3 s becomes 1.65 s. With the defaults, the
                        // release coroutine destroys this component after 0.8 s, before the
                        // countdown ends.
                        if (lerpThrowing > 0)
                            lerpThrowing -= Time.fixedDeltaTime * 2;
                        else
                            _pickingState = PickingState.none;

                        break;
                    }
            }
        }
    }

    private Transform FindPointToMove(PickableObject obj)
    {
        // Moves and returns the object's own pickUpPosition transform, so each call overwrites it.
        Transform point = obj.PositionToPickUp;

        //  find the biggest collider of object to determine it's size
        Collider[] colliders = (obj.gameObject.GetComponentsInChildren<Collider>());
        // At least one collider is required, because FindBiggetsCollider reads index 0.
        Collider biggestCollider = FindBiggetsCollider(colliders);

        //  move to closest side from exect position
        Vector3 objDirectionAngle =new Vector3( Mathf.Sin(obj.transform.eulerAngles.y * Mathf.PI / (180)), 0, Mathf.Cos(obj.transform.eulerAngles.y * Mathf.PI / (180)));
        
        // objDirectionAngle is the object's horizontal forward from its yaw, and crossing up with
        // it gives its right side. For yaw 0 the forward is (0,0,1), the cross is (1,0,0), and the
        // two points are the collider center ± (1.7,0,0).
        Vector3 point1 = (biggestCollider.bounds.center + (1.7f) * (Vector3.Cross(Vector3.up, objDirectionAngle)));
        Vector3 point2 = (biggestCollider.bounds.center - (1.7f) * (Vector3.Cross(Vector3.up, objDirectionAngle)));

        // Picks the nearer side and uses the object's pivot height for y.
        if ((transform.position - point1).magnitude < (transform.position - point2).magnitude)
            point.position = new Vector3(point1.x, obj.transform.position.y, point1.z);
        else
            point.position = new Vector3(point2.x, obj.transform.position.y, point2.z);

        // The point faces from its new position toward the pivot, or toward the main collider
        // center when the pivot is off-center.
        if(obj.IsPivotInCenter)
            point.forward = (obj.gameObject.transform.position - obj.PositionToPickUp.position).normalized;
        else
            point.forward = (obj.MainCollider.bounds.center - obj.PositionToPickUp.position).normalized;

        return point;
    }

    /// <summary>
    /// Search for the biggest collider on array by 'v' of collider.bound
    /// </summary>
    /// <param name="colliders"></param>
    /// <returns></returns>
    private Collider FindBiggetsCollider(Collider[] colliders)
    {
        // Only a null first element yields null. The loop compares element 0 with itself, which
        // does nothing.
        if (colliders[0] == null)
            return null;

        Collider biggestCollider = colliders[0];
        // The product of the half-extents is one eighth of the bounds volume, so larger products
        // mean larger boxes.
        float biggestSize = (biggestCollider.bounds.extents.x * biggestCollider.bounds.extents.y * biggestCollider.bounds.extents.z);

        foreach(Collider col in colliders)
        {
            float size = (col.bounds.extents.x * col.bounds.extents.y* col.bounds.extents.z);
            if (size > biggestSize)
            {
                biggestCollider = col;
                biggestSize = size;
            }
        }

        return biggestCollider;
    }


    /// <summary>
    /// A non-null parent attaches after _pickUpDelay; null releases after _throwAwayDelay.
    /// </summary>
    public void GetPicked(Transform parent)
    {
        if (parent != null) 
            StartCoroutine(PickAfterDelay(parent, _pickUpDelay));
        else
            StartCoroutine(PickAfterDelay(parent, _throwAwayDelay));
    }

    /// <summary>
    /// Drops without an impulse. Physics is restored and the component destroyed, so a new pick-up
    /// starts fresh.
    /// </summary>
    public void GetDropped()
    {
        _lastParent = _parent;
        _parent = null;

        SwitchPhysicks(true);
        Destroy(this);
    }


    void LateUpdate()
    {
        // Runs only while attached. With lerp 1 the object sits at parent plus _initialOffset; at
        // 0 it sits at parent plus Offset. lerp starts at the attach distance, so above 1 the
        // Offset term is weighted negatively. Objects with an off-center pivot add pivot minus
        // collider center, so the center lands on that spot.
        if (_parent)
        {
            if (CurrentObject.IsPivotInCenter)
                CurrentObject.transform.position = _parent.transform.position + _initialOffset * lerp + CurrentObject.Offset * (1 - lerp);
            else
                CurrentObject.transform.position = _parent.transform.position + _initialOffset * lerp + CurrentObject.Offset * (1 - lerp)
                    + (CurrentObject.transform.position - CurrentObject.MainCollider.bounds.center);

            // Keeps only yaw, with pitch and roll zeroed.
            Vector3 vec = new Vector3(0, _initialRotation.y + _parent.root.eulerAngles.y, 0);
            CurrentObject.transform.rotation = Quaternion.Euler(vec);
            // Decays by fixedDeltaTime per frame, not frame time. At a 0.02 step that is 0.04 per
            // frame, so a 1.5-unit start reaches 0 after about 38 frames.
            lerp -= 2f * Time.fixedDeltaTime;
            if (lerp < 0) lerp = 0;
        }
    }


    IEnumerator PickAfterDelay(Transform parent, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (parent != null)
        {
            // Makes colliders triggers and bodies kinematic so physics does not move the object
            // that LateUpdate places.
            SwitchPhysicks(false);

            _initialRotation = CurrentObject.transform.eulerAngles - parent.root.eulerAngles;
            // After lerp falls to 1, the object sits midway between its start position and the
            // parent.
            _initialOffset = (CurrentObject.transform.position - parent.position) / 2;
            lerp = (parent.position - CurrentObject.transform.position).magnitude;
            _parent = parent;

            // Waits the rest of the pick-up time, 3.3 − 2.2 = 1.1 s with the defaults.
            yield return new WaitForSeconds(_pickUpTime - delay);
            _thisCharacter.GetComponent<Animator>().SetTrigger("PickedUpObject");
        }
        else
        {
            // Clearing _parent stops LateUpdate from placing the object. The nudge and velocity
            // below need a holder from an earlier attach.
            _lastParent = _parent;
            _parent = null;

            // Lifts the object 0.5 units along the holder's forward and 1.25 units up before
            // physics resumes.
            CurrentObject.transform.position += (_lastParent.root.forward + _lastParent.root.up * 2.5f) * 0.5f;

            SwitchPhysicks(true);

            // VelocityChange ignores mass: it adds 21 along the character's forward, 7 up and the
            // velocity of the holder root's Rigidbody.
            CurrentObject.gameObject.GetComponent<Rigidbody>().AddForce((_thisCharacter.transform.forward * 3 + _thisCharacter.transform.up) *7
    + _lastParent.root.GetComponent<Rigidbody>().velocity, ForceMode.VelocityChange);
            Destroy(this);
        }

    }

    /// <summary>
    /// Sets every child collider and rigidbody together, overwriting any trigger or kinematic flags
    /// they had.
    /// </summary>
    void SwitchPhysicks(bool switchOn)
    {
        Collider[] colliders = CurrentObject.gameObject.GetComponentsInChildren<Collider>();

        foreach (Collider col in colliders)
            col.isTrigger = !switchOn;

        Rigidbody[] rigidbodies = CurrentObject.gameObject.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody rb in rigidbodies)
            rb.isKinematic = !switchOn;
    }
}
