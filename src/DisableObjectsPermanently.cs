/*
 * While this object is enabled, the scene's CameraFollowChar and the first Camera under it are
 * turned off, and both are turned back on when it is disabled. Either one is skipped if it was not
 * found.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class DisableObjectsPermanently : MonoBehaviour 
{
    private CameraFollowChar _cmeraFollow;
    private Camera _camera;
	
    private void OnEnable()
    {
        _cmeraFollow = FindObjectOfType<CameraFollowChar>();
        // The camera is searched for only under the follow component's object.
        _camera = _cmeraFollow ? _cmeraFollow.GetComponentInChildren<Camera>() : null;

        if(_cmeraFollow) _cmeraFollow.enabled = false;
        if (_camera) _camera.enabled = false;
    }

    private void OnDisable()
    {
        if (_cmeraFollow) _cmeraFollow.enabled = true;
        if (_camera) _camera.enabled = true;
    }
}
