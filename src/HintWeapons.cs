/*
 * Queues the base hint when an NPC whose attack target is the player dies, using NPCEventMaster's
 * death event. Update finds the Player-tagged object outside quests and always runs the base queue
 * and timer. After the hint hides once, this component destroys itself, and OnDestroy removes the
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintWeapons : Hint
{

    public float    speedBlinking;
    private const string tagPlayer = "Player";
    private bool stateShowing = false;
    private GameObject goPlayer;
    private bool someQuestActive = false;

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        OnShow.AddListener(OnHintStartShow);
        OnHide.AddListener(OnHintHide);
        // Needs a StaminaIndicator and an NPCEventMaster instance in the scene, and adds a
        // BarBlinking to the stamina bar.
        FindObjectOfType<StaminaIndicator>().gameObject.AddComponent<BarBlinking>();
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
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

    private void OnNPCDied(CharLife charLife)
    {
        // Deaths of objects without an AICharacter are ignored.
        AICharacter AIChar = charLife.GetComponent<AICharacter>();
        // A death counts only once Update has found the player (it does not look during a quest).
        if (AIChar && goPlayer && AIChar.AttackTarget == goPlayer.transform && !stateShowing)
        {
            stateShowing = true;
            Show();
        }
    }

    void OnDestroy()
    {
        OnShow.RemoveListener(OnHintStartShow);
        OnHide.RemoveListener(OnHintHide);

        NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        base.OnDestroy();
    }

    void Update()
    {
        // During a quest the player lookup is skipped, but the queue and timer still run.
        if (someQuestActive)
        {
            base.Update();
            return;
        }

        if (goPlayer == null)
            goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);

        base.Update();
    }

    public void OnHintStartShow(Hint Hint)
    {

    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the line after it still runs.
    /// </summary>
    public void OnHintHide(Hint Hint)
    {
        Destroy(this);
        stateShowing = false;
    }

}
