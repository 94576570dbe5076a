/*
 * Watches the player's health and stamina and reacts when either falls to a set fraction of its
 * maximum while the fight UI panel is needed. Health arrives through the CharLife OnHealthChanged
 * event. Update subscribes to it once a Player-tagged object is found, and OnDisable unsubscribes.
 * Stamina is read from CharParameters_Kostil.inst every frame. A low value highlights a UI element
 * through UIChanger, low health also slows time once through a coroutine, and health at zero
 * schedules the second-chance window after a delay.
 */
using System.Collections;
using UnityEngine;
using FillingSystem;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerListner : MonoBehaviour
{
    [SerializeField]
    private float _slowDownLength;

    [SerializeField]
    private float _slowDownMultiplier;

    /// <summary>
    /// Fraction of the maximum at or below which health, and also stamina, counts as low; 0.3 with
    /// a maximum of 100 triggers at 30 or less.
    /// </summary>
    [SerializeField]
    private float _startSlowingDownTimeAtHealt;

    /// <summary>
    /// Fraction of maximum health at or above which the aids highlight is removed.
    /// </summary>
    [SerializeField]
    private float _stopSlowingDownTimeAtHealt;

    [SerializeField]
    private float _timeBeforeSecondChance;

    /// <summary>
    /// Set while a ShowSecondChanceWindow call is scheduled, so further zero-health events do not
    /// schedule another one.
    /// </summary>
    private bool _secondChanceWindowWillShown;

    private GameObject _player;

    private CharLife _playersLife;

    private bool isShownHealthAllert = false;

    private bool isShownEnergyAllert = false;

    private bool isTimeSlowedDown = false;

    private void OnDisable()
    {
        if (_playersLife != null)
            _playersLife.OnHealthChanged -= HealthChanged;
        _playersLife = null;
    }

    private void Update()
    {
        // Retried every frame until a Player-tagged object with CharLife is found; Unity's null
        // check also treats a destroyed player as missing, so a new one is looked up.
        if (_player == null || !_playersLife)
        {
            if (_player == null)
                FindPlayer();

            if (_player != null)
            {
                _playersLife = _player.GetComponent<CharLife>();

                if (_playersLife)
                    _playersLife.OnHealthChanged += HealthChanged;
            }
        }

        // Stamina has no event here and is polled every frame instead.
        StaminaChanged();
    }

    private void StaminaChanged()
    {
        if (CharParameters_Kostil.inst != null)
        {
            GTAThirdPersonCharacter tpc = CharParameters_Kostil.inst.tpc;
            // Leaving the fight panel clears the energy alert even if stamina is still low.
            if (tpc.staminaParam <= CharParameters_Kostil.inst.Max_stamina * _startSlowingDownTimeAtHealt && PlayerState.Instance.neededUIPanel == UIPanelState.fight)
            {
                if (!isShownEnergyAllert)
                    ExecuteLowEnergyLogic();
            }
            else if (isShownEnergyAllert)
            {
                isShownEnergyAllert = false;
                UnHighlightButton(UIElement.energy);
            }
        }
    }

    private void HealthChanged(float currentHealth, float maxHealth)
    {
        // Checked before the low-health test and independent of the alert flag; with a stop
        // fraction of 0.8 and a maximum of 100, health 85 removes the aids highlight.
        if (currentHealth >= maxHealth * _stopSlowingDownTimeAtHealt)
            OnHealthRestored();

        if (currentHealth <= maxHealth * _startSlowingDownTimeAtHealt && PlayerState.Instance.neededUIPanel == UIPanelState.fight)
        {
            if (!isShownHealthAllert)
                ExecuteLowHealthLogic();
        }
        else if (isShownHealthAllert)
        {
            isShownHealthAllert = false;
            UnHighlightButton(UIElement.aids);
        }


        // Invoke delays by scaled game time, so a running slowdown lengthens the real wait before
        // the window opens.
        if (currentHealth <= 0 && !_secondChanceWindowWillShown)
        {
            _secondChanceWindowWillShown = true;
            Invoke("ShowSecondChanceWindow", _timeBeforeSecondChance);
        }
    }

    private void ShowSecondChanceWindow()
    {
        SecondСhanceDeathController.OpenWindow();
        // Cleared after opening so a later death can schedule the window again.
        _secondChanceWindowWillShown = false;
    }

    private void FindPlayer()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    private void ExecuteLowEnergyLogic()
    {
        ShowLowEnergyAllert();
        HighLightButton(UIElement.energy);
        isShownEnergyAllert = true;
    }

    private void OnHealthRestored()
    {
        UnHighlightButton(UIElement.aids);
    }

    private void ShowLowEnergyAllert()
    {
    }

    private void ExecuteLowHealthLogic()
    {
        ShowLowHealtAllert();
        // Skipping while a slowdown runs keeps timeScale from being multiplied a second time.
        if (!isTimeSlowedDown)
            SlowDownTime();
        HighLightButton(UIElement.aids);
        isShownHealthAllert = true;
    }

    private void ShowLowHealtAllert()
    {

    }

    /// <summary>
    /// Метод замедляет время в игре.
    /// </summary>
    private void SlowDownTime()
    {
        isTimeSlowedDown = true;
        StartCoroutine(SlowDownTimeCoroutine());
    }

    private void HighLightButton(UIElement button)
    {
        UIChanger.Instance.StartHightLightingUIElement(button);
    }

    private void UnHighlightButton(UIElement button)
    {
        UIChanger.Instance.StopHightLightingUIElement(button);
    }

    /// <summary>
    /// Корутина отвечает за замедление игрового времени.
    /// </summary>
    private IEnumerator SlowDownTimeCoroutine()
    {
        // Both values are scaled together so physics steps stay in proportion to game time; a
        // multiplier of 0.5 halves each.
        Time.timeScale *= _slowDownMultiplier;
        float standartFixedDeltaTime = Time.fixedDeltaTime;
        Time.fixedDeltaTime *= _slowDownMultiplier;

        // WaitForSeconds counts scaled time: with length 4 and multiplier 0.5 it waits 2 game
        // seconds, which at timeScale 0.5 is 4 real seconds.
        yield return new WaitForSeconds(_slowDownLength * _slowDownMultiplier);

        // timeScale returns to 1 whatever its earlier value, while fixedDeltaTime gets back the
        // value saved before scaling.
        Time.timeScale = 1;
        Time.fixedDeltaTime = standartFixedDeltaTime;
        isTimeSlowedDown = false;
    }
}
