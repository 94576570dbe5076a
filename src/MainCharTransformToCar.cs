/*
 * On Start, spawns a car, seats this character in it and plays an effect. Each physics step, it
 * checks the seat; once the character stops sitting, it switches the main character id, removes
 * the car and plays the effect again.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Cameras;
using Pathfinding;
using DG.Tweening;

public class MainCharTransformToCar : MonoBehaviour 
{
    [SerializeField]
    private Transform _car;
    [SerializeField]
    private Transform _effectPrefub;
    [SerializeField]
    private int _setMainCharacterIDONExit = 0;
    private CharSitInCarController _carController;
    private Transform _carTransform;

	void Start () 
    {
        // Only yaw is copied, so the car spawns level even when the character is tilted.
        var tr = Instantiate(_car, transform.position, Quaternion.Euler(0, transform.eulerAngles.y, 0));
        _carController = GetComponent<GTAThirdPersonCharacter>().SitInCar(tr, true);
        _carTransform = tr;
        Instantiate(_effectPrefub, transform.position, transform.rotation);
	}
	
	void FixedUpdate () 
    {
		// When the character has no controller or has stopped sitting, the character id is reset
		// and the car removed, once: the id change replaces this character.
		if(_carController == null || _carController.CurState != CharSitInCarController.CharState.sitting)
        {
            enabled = false;
            MainCharacter.StaticParams.SetCharID(_setMainCharacterIDONExit);
            if (_carTransform) Destroy(_carTransform.gameObject);
            Instantiate(_effectPrefub, transform.position, transform.rotation);
        }
	}

    /// <summary>
    /// Destroying the character also removes its car and plays the effect, so the car goes with it.
    /// </summary>
    void OnDestroy()
    {
        if (_carTransform) Destroy(_carTransform.gameObject);
        Instantiate(_effectPrefub, transform.position, transform.rotation);
    }
}
