/*
 * Swings a car door between a closed rotation captured in Start and an opened rotation turned 90
 * degrees about the car root's up axis. Setting IsOpened starts a fixed-step coroutine that eases
 * the local rotation. If the object is inactive, the rotation snaps instead, because coroutines
 * cannot run on inactive objects.
 */
using UnityEngine;
using System.Collections;

public class CarInteractiveDoor : MonoBehaviour 
{
    bool _isOpened;
    public bool IsOpened
    {
        get { return _isOpened; }
        set
        {
            // Only a real change of state moves the door; assigning the current value again does
            // nothing.
            if (_isOpened != value)
                if (value)
                    if (!gameObject.activeInHierarchy)
                        transform.localRotation = _openedRot;
                    else
                        StartCoroutine(OpenDoor());
                else
                    if (!gameObject.activeInHierarchy)
                        transform.localRotation = _closedRot;
                    else
                        StartCoroutine(CloseDoor());
            _isOpened = value;
        }
    }

    Quaternion _closedRot = new Quaternion();
    Quaternion _openedRot = new Quaternion();

    void Start()
    {
        _closedRot = transform.localRotation;

        // The door's side in the root's local space picks the sign: negative x turns +90 degrees,
        // otherwise -90. The root's up axis is converted into the door's local space because the
        // turn is multiplied on the right.
        if (transform.root.InverseTransformPoint(transform.position).x < 0)
            _openedRot = transform.localRotation * Quaternion.AngleAxis(90, transform.InverseTransformVector(transform.root.up));
        else _openedRot = transform.localRotation * Quaternion.AngleAxis(-90, transform.InverseTransformVector(transform.root.up));    
    }

    IEnumerator OpenDoor()
    {
        float t = 0;
        while (t < 1)
        {
            // With a 0.02 s fixed step, t grows by 0.06 per step, so the swing takes about 17
            // steps, roughly a third of a second.
            t += Time.fixedDeltaTime * 3;
            transform.localRotation = Quaternion.Lerp(_closedRot, _openedRot, t);
            yield return new WaitForFixedUpdate();
        }
        // The exact end pose is written once the loop passes t of 1.
        transform.localRotation = _openedRot;
    }

    IEnumerator CloseDoor()
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.fixedDeltaTime * 3;
            transform.localRotation = Quaternion.Lerp(_openedRot, _closedRot, t);
            yield return new WaitForFixedUpdate();
        }
        transform.localRotation = _closedRot;
    }
}
