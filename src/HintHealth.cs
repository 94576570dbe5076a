/*
 * Queues the base hint when the Player-tagged object's health falls to 20% of its maximum. A flag
 * stops repeat queueing until the hint hides. While a quest is active and shows remain, only the
 * base queue and timer run.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;

public class HintHealth : Hint
{
    private const string tagPlayer = "Player";
    private GameObject goPlayer;
    private CharLife mainPlayerCharLife;
    private bool stateShowing = false;
    private bool someQuestActive = false;

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        OnShow.AddListener(OnHintStartShow);
        OnHide.AddListener(OnHintHide);
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;

        base.Start();
    }

    void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);

        base.OnDestroy();
    }

    private void OnQuestStarted()
    {
        someQuestActive = true;
    }

    private void OnQuestCompleted(bool success)
    {
        someQuestActive = false;
    }

    void Update()
    {
        // During a quest the health check pauses, but base.Update still runs the queue and timer.
        if (someQuestActive && countShowing > 0)
        {
            base.Update();
            return;
        }

        // Searches for the player only while none has been found.
        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);

            if (goPlayer)
                mainPlayerCharLife = goPlayer.GetComponent<CharLife>();
            else
                mainPlayerCharLife = null;
        }

        if (mainPlayerCharLife)
        {
            float onePercent = mainPlayerCharLife.MaxHealth / 100f;
            // With MaxHealth 100 the threshold is 20. The flag stops queueing every frame while
            // health stays low, and Show only queues while countShowing is above zero.
            if (!stateShowing && mainPlayerCharLife.CurrentHealth <= (onePercent * 20.0f))
            {
                stateShowing = true;
                Show();
            }
        }

        base.Update();
    }

    public void OnHintStartShow(Hint Hint)
    {

    }

    /// <summary>
    /// Clears the flag and hides the panel when the base class hides this hint.
    /// </summary>
    public void OnHintHide(Hint Hint)
    {
        stateShowing = false;
        imagePanel.enabled = false;
    }

}
