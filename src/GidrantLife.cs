/*
 * Once a second, deactivates the object when the main camera is more than 50 units away and
 * activates it otherwise.
 */
using UnityEngine;
public class GidrantLife : MonoBehaviour
{
    private FixedJoint _fixedJointGidrant;
    private Transform _gidrantModel;
    private Transform _gidrantHose;

    private void Start()
    {
        _fixedJointGidrant = GetComponentInChildren<FixedJoint>();
        _gidrantModel = _fixedJointGidrant.transform;

        _gidrantHose = GetComponentInChildren<ParticleSystem>(true).transform;

        InvokeRepeating("SwitchByDistance", 0f, 1f);
    }

    private void SwitchByDistance()
    {
        if (Vector3.Distance(transform.position, Camera.main.transform.position) > 50f)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    private void Update()
    {
        // Once the FixedJoint is gone, the model is destroyed after 5 s and the hose particle
        // object is shown; nulling _gidrantModel makes this happen only once.
        if (_fixedJointGidrant != null)
            return;


        if (_gidrantModel != null)
        {
            Destroy(_gidrantModel.gameObject, 5f);
            _gidrantModel = null;
            _gidrantHose.gameObject.SetActive(true);
        }
    }


    
}
