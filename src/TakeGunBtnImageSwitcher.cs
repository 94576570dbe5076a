/*
 * Holds weapon icon sprites for this button's Image. Every half second, after a random first
 * delay, it looks up the tagged Player's GTAThirdPersonCharacter until found; after that, each
 * poll returns without changing anything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using DG.Tweening;

public class TakeGunBtnImageSwitcher : MonoBehaviour 
{
    [SerializeField]
    private Sprite _defIcon;
    [SerializeField]
    private Sprite _knifeIcon;
    [SerializeField]
    private Sprite _pistolIcon;
    [SerializeField]
    private Sprite _shotgunIcon;
    [SerializeField]
    private Sprite _automateIcon;
    [SerializeField]
    private Sprite _rocketlunchIcon;
    [SerializeField]
    private Sprite _molotovlunchIcon;

    private GTAThirdPersonCharacter _playerPersonal;
    private Image _btnImage;

    void Start ()
    {
        _btnImage = GetComponent<Image>(); 

        InvokeRepeating("Work", Random.value, 0.5f);
    }

    private void Work ()
    {
        if (_playerPersonal == null)
        {
            // The Player is cached only when it has both the tag and GTAThirdPersonCharacter; each
            // check repeats the tag search.
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>())
                _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();

            return;
        }
        

    }


}
