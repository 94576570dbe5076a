/*
 * Runs a bomb-defusing step: reaching the bomb disables player control and attaches a kneel
 * animator. When the kneel ends, a puzzle window is loaded from Resources with its timer set from
 * the quest time. Solving the puzzle stands the player up and, once no BombDemining in the scene
 * is still active, completes the quest successfully. Quest results close the window, and a failure
 * spawns an explosion. Damage aborts the sequence, and _sitting and _isDamage decide whether that
 * happens at once or when the kneel ends.
 */
using UnityEngine;

public class BombDemining : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefabBigExplosion;
    [SerializeField]
    private GameObject _bomb;
    [SerializeField]
    private RuntimeAnimatorController _runtimeAnimatorController;
    private GameObject _UIGame;
    private BombDeminingSwitchAnimatorControler _bombDeminingSwitchAnimatorControler;

    private bool _sitting;
    private bool _isDamage;
    [SerializeField]
    private UnityEngine.Events.UnityEvent _onComplete = new UnityEngine.Events.UnityEvent();
    [SerializeField]
    private UnityEngine.Events.UnityEvent _onOut = new UnityEngine.Events.UnityEvent();
    [SerializeField]
    private string _nameresource = "CanvasSimonGame";
    private bool _isActive = true;

    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += OnQuestComplete;
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplete;
    }

    private void CloseGameWindow()
    {
        if(_UIGame)
        {
            _UIGame.SetActive(false);
            Destroy(_UIGame);
        }
    }

    public int GetActiveBomb()
    {
        // The count covers every BombDemining in the scene, including this one, so _isActive must
        // be cleared before the check.
        BombDemining[] bombDemings = FindObjectsOfType<BombDemining>();
        int count = 0;
        foreach (var item in bombDemings)
        {
            if (item._isActive)
                count++;
        }

        return count;
    }

    private void OnSimonGameComplete()
    {
        // Ignores a puzzle completion that arrives after damage or a quest result has already
        // closed the window.
        if (_UIGame == null)
            return;

        CloseGameWindow();
        _bombDeminingSwitchAnimatorControler.StendingUp();
        _isActive = false;
        if (GetActiveBomb() <= 0)
        {
            BaseQuest baseQuest = FindObjectOfType<BaseQuest>();
            if (baseQuest)
                baseQuest.Completed(true);
        }
    }

    private void OnQuestComplete(bool state)
    {
        if (state)
        {
            if (_UIGame == null)
                return;

            CloseGameWindow();
            _bombDeminingSwitchAnimatorControler.StendingUp();
        }
        else
        {
            //Вызвать полноэкранный взрыв
            if (_UIGame == null)
            {
                // With no open window, the explosion is still spawned at the bomb and removed
                // after two seconds, but the early return skips _onComplete.
                GameObject exp = Instantiate(_prefabBigExplosion, _bomb.transform.position, transform.rotation);
                Destroy(exp.gameObject, 2);
                return;
            }

            CloseGameWindow();
            _bomb.SetActive(false);
            // The animator is switched back and its helper destroyed before input is re-enabled,
            // so the player leaves the kneel pose with control restored.
            _bombDeminingSwitchAnimatorControler.FastBackSwitch();
            Destroy(_bombDeminingSwitchAnimatorControler);
            SetStateInputController(true);
            //Вызвать взрыв
            GameObject exp2 = Instantiate(_prefabBigExplosion, _bomb.transform.position, transform.rotation);
            Destroy(exp2.gameObject, 2);
        }
        _onComplete.Invoke();
    }


    private void SetStateInputController(bool state)
    {
        // Expects an object tagged Player that carries the third-person control and character
        // components and a Rigidbody; disabling makes the body kinematic.
        GameObject playr = GameObject.FindGameObjectWithTag("Player");
        playr.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>().enabled = state;
        playr.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().enabled = state;
        playr.GetComponent<Rigidbody>().isKinematic = !state;

    }

    public void OnTriggerEnterPlayer(Transform model)
    {
        GetComponent<IndicateObjOnMap>().enabled = false;
        SetStateInputController(false);
        // The helper goes on the object holding the Animator above the given model, and its
        // callbacks drive OnSitDownKnee and OnStandingUp.
        _bombDeminingSwitchAnimatorControler = model.GetComponentInParent<Animator>().gameObject.AddComponent<BombDeminingSwitchAnimatorControler>();
        _bombDeminingSwitchAnimatorControler.SwitchAnimator(_runtimeAnimatorController, OnSitDownKnee, OnStandingUp);
        GameObject playr = GameObject.FindGameObjectWithTag("Player");
        // Turns the player toward the bomb at speed 10 until the kneel ends, when OnSitDownKnee
        // removes this component.
        playr.AddComponent<AroundToTarget>().SetTarget(_bomb.transform, 10f);
        _sitting = true;
        _isDamage = false;
    }
    private void OnSitDownKnee()
    {
        _UIGame = Instantiate(Resources.Load<GameObject>(_nameresource));

        BaseQuest baseQuest = FindObjectOfType<BaseQuest>();
        // The puzzle timer starts from the quest's remaining time at the moment the kneel
        // finishes.
        float time = baseQuest.time;
        TimerBomb timerBomb = _UIGame.GetComponentInChildren<TimerBomb>();
        timerBomb.SetNewTime(time);

        GameObject playr = GameObject.FindGameObjectWithTag("Player");
        {//OnCompleteAroundAnimation
            Destroy(playr.GetComponent<AroundToTarget>());
        }

        _bombDeminingSwitchAnimatorControler.SaveBones();
        _UIGame.GetComponentInChildren<SimonGame>().onGameComplete.AddListener(OnSimonGameComplete);
        _sitting = false;

        //Проигрался урон по время присада
        if (_isDamage)
        {
            // Damage taken during the kneel was deferred until now: the window that just opened is
            // closed again and the fast stand-up plays.
            CloseGameWindow();
            _bombDeminingSwitchAnimatorControler.StendingUp(true);
        }
    }

    private void OnStandingUp()
    {
        _bombDeminingSwitchAnimatorControler.SaveBones();
        Destroy(_bombDeminingSwitchAnimatorControler);
        SetStateInputController(true);

        //Отпускаем если мертв
        if (_isDamage)
            _onOut.Invoke();

        // _sitting is true while the kneel plays and while no sequence runs; it is false only
        // while the puzzle window is open.
        _sitting = true;
        _isDamage = false;
    }

    public void OnDamagePlayer()
    {
        CloseGameWindow();

        // While kneeling, the animator is sped to 100 so OnSitDownKnee arrives almost at once and
        // handles the stored damage. While the puzzle is open, a fast stand-up is started
        // directly.
        if (_sitting)
        {
            //Ставим повышенную скорость
            if(_bombDeminingSwitchAnimatorControler)
            _bombDeminingSwitchAnimatorControler.GetComponentInParent<Animator>().speed = 100;
            _isDamage = true;
        }
        else
        {
            _isDamage = true;
            if (_bombDeminingSwitchAnimatorControler)
                _bombDeminingSwitchAnimatorControler.StendingUp(true);
        }
    }
}
