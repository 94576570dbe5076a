/*
 * Every half second, sets this button's image: the fire sprite when the tagged Player character is
 * active and holds a RangedWeapon, and the fist sprite otherwise. Until a Player with
 * GTAThirdPersonCharacter is found, each poll only searches for it, so sprite updates begin one
 * poll after it appears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using DG.Tweening;

public class FireBtnAutoImage : MonoBehaviour 
{
    [SerializeField]
    private Sprite _fistIcon;
    [SerializeField]
    private Sprite _fireIcon;

    private GTAThirdPersonCharacter _playerPersonal;

    private Image _btnImage;
        
    void Start ()
    {
        _btnImage = GetComponent<Image>(); 

        // Random.value puts the first call somewhere between 0 and 1 second after Start.
        InvokeRepeating("Work", Random.value, 0.5f);
    }

    private void Work ()
    {
        if (_playerPersonal == null)
        {
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>())
                _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();

            return;
        }
        
        if (_playerPersonal.currentWeapon && Condition() && _playerPersonal.isActiveAndEnabled)
        {
            _btnImage.sprite = _fireIcon;
        }
        else 
        {
            _btnImage.sprite = _fistIcon;
        }
    }

    private bool Condition()
    {
        bool conditionBool = false;

        if (_playerPersonal.currentWeapon is RangedWeapon)
        {
            conditionBool = true;
        }

        return conditionBool;
    }
}
