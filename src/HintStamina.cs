/*
 * Queues the base hint when the Player-tagged character's stamina falls to 20% of staminaMaxParam,
 * checked every frame. A flag set on queueing and cleared on hide stops repeats. While a quest is
 * active and shows remain, only the base queue and timer run.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;
using UnityEngine.UI;

public class HintStamina : Hint
{
    public float speedBlinking;
    private const string tagPlayer = "Player";
    private bool          stateShowing  = false;
    private GameObject goPlayer;
    private GTAThirdPersonCharacter thirdPersonCharacter;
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

    private void OnQuestStarted()
    {
        someQuestActive = true;
    }

    private void OnQuestCompleted(bool success)
    {
        someQuestActive = false;
    }

    void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);

        base.OnDestroy();
    }

    void Update()
    {
        // During a quest the stamina check pauses, but base.Update still runs the queue and timer.
        if (someQuestActive && countShowing > 0)
        {
            base.Update();
            return;
        }

        // Finds the player and its character component once, retrying each frame until found.
        if (goPlayer == null)
        {
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);

            if (goPlayer)
                thirdPersonCharacter = goPlayer.GetComponent<GTAThirdPersonCharacter>();
            else
                thirdPersonCharacter = null;
        }

        if (thirdPersonCharacter)
        {
            // With staminaMaxParam 50 the threshold is 10. The flag and countShowing limit how
            // often Show queues the hint.
            float onePercent = thirdPersonCharacter.staminaMaxParam / 100f;

            if (!stateShowing && thirdPersonCharacter.staminaParam <= (onePercent * 20))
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
