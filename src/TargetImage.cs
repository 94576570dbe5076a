/*
 * Shows a target image and a 30-unit line of fire for the player's ranged weapon. Every 0.3 s,
 * Work first finds the object tagged Player and hooks ManualLateUpdate to its
 * charManualLateUpdateEvent. After that it updates the static aim flag. With a ranged weapon and
 * no BattleTarget, the image is shown and the line collapsed; with a target, the image is hidden
 * and the weapon's fireSpot is stored so ManualLateUpdate draws the line on each late update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
/// <summary>
/// Класс отображает изображение цели и линию огня
/// </summary>
public class TargetImage : MonoBehaviour
{
    Image _image;
    LineRenderer _line;
    GTAThirdPersonCharacter _playerPersonal;
    GTAThirdPersonUserControl _playerUserController;
    /// <summary>
    /// The flag is static, so all instances share it and the latest Work call sets it.
    /// </summary>
    static bool _isAimModeOn;
    Transform _fireSpot;
    public static bool IsAimModeOn
    {
        get
        {
            return _isAimModeOn;
        }
    }

    void Start()
    {
        _image = GetComponent<Image>();
        _line = GetComponent<LineRenderer>();
        InvokeRepeating("Work", 0, 0.3f);
    }
    private void ManualLateUpdate()
    {
        if (_fireSpot != null)
        {
            _line.SetPosition(0, _fireSpot.position);
            _line.SetPosition(1, _fireSpot.position + _fireSpot.forward * 30);
        }
    }
    void Work()
    {
        if (_playerPersonal == null)//находим персонажа игрока и привязываем к нему вызов
        {
            // The tag lookup repeats on every tick until a Player with the character component
            // exists; the event is subscribed once because this branch stops running after that.
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>())
            {
                _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();
                _playerPersonal.charManualLateUpdateEvent += ManualLateUpdate;
                _playerUserController = _playerPersonal.GetComponent<GTAThirdPersonUserControl>();
            }
        }
        else//если нашли, то если оружие ренжед то показываем, считаем FireSpot и включаем изображения
        {
            if (_playerPersonal.currentWeapon && _playerPersonal.currentWeapon is RangedWeapon && _playerPersonal.isActiveAndEnabled)
            {
                _isAimModeOn = true;
                if (_playerUserController.BattleTarget == null)
                {
                    _image.enabled = true;
                    // Setting both ends to zero collapses the line so nothing visible is drawn.
                    _line.SetPosition(0, Vector3.zero);
                    _line.SetPosition(1, Vector3.zero);
                    _fireSpot = null;
                }
                else
                {
                    _image.enabled = false;
                    // Storing the fire spot lets the line follow the weapon each late update
                    // instead of only every 0.3 s.
                    _fireSpot = (_playerPersonal.currentWeapon as RangedWeapon).fireSpot;
                }
            }
            else
            {
                _line.SetPosition(0, Vector3.zero);
                _line.SetPosition(1, Vector3.zero);
                _fireSpot = null;
                _image.enabled = false;
                _isAimModeOn = false;
            }
        }
    }
}
