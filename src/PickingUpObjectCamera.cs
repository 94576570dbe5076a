/*
 * Runs a short cut-scene view of a pick-up while enabled. OnEnable reads the Player-tagged
 * character's held object and delay, turns off CameraFollowChar and moves the camera horizontally
 * to the mirror of its position across the object. The coroutine then raises the camera while it
 * keeps looking at the character, then disables this component, which turns following back on.
 */
using UnityEngine;
using System.Collections;

public class PickingUpObjectCamera : MonoBehaviour
{

    private Transform _character;
    private Transform _pickedObject;
    private float _time;

    void OnEnable()
    {
        //Character and object
        _character = GameObject.FindGameObjectWithTag("Player").transform;
        // The character's PickUpObjectController must already hold a CurrentObject when this is
        // enabled.
        _pickedObject = _character.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().PickUpObjectController.CurrentObject.transform;

        _time = _character.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().PickUpObjectController.PickUpDelay + 0.5f;
        GetComponent<CameraFollowChar>().enabled = false;

        //Set camera
        Vector3 point = transform.position + (_pickedObject.position - transform.position) * 2 ;
        transform.position = new Vector3(point.x, transform.position.y, point.z);

        transform.LookAt(_character.position);

        StartCoroutine(Animation());
    }

    void OnDisable()
    {
        GetComponent<CameraFollowChar>().enabled = true;
    }

    IEnumerator Animation()
    {
        float i = _time;

        while(i > 0)
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            // Each step moves by (up + right/4) · dt / _time, so over _time the camera rises about
            // 1 unit and shifts about 0.25 along world x.
            transform.position +=(Vector3.up + Vector3.right/4) *Time.fixedDeltaTime /_time;
            transform.LookAt(_character.position);
            i -= Time.fixedDeltaTime;
        }
        enabled = false;
    }
}
