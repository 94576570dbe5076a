/*
 * Plays a scripted conversation when the player walks into this trigger. OnTriggerEnter stores the
 * player's Animator and calls StartTalking, which freezes the player and the actors, swaps in the
 * talking animator, hides NPCs attacking the player and detaches the camera. Each NextStep call
 * frames the speaker, logs the localized line and fires OnNextStep; after the last step,
 * EndTalking restores everything. BreakTalking performs the same restore when the NPC dies
 * mid-scene or an actor is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TalkingWithNPC : MonoBehaviour
{
  [SerializeField]
  private List<TalkingWithNPC.TalkingStep> _steps = new List<TalkingWithNPC.TalkingStep>();
  [SerializeField]
  private List<Animator> _actors = new List<Animator>();
  /// <summary>
  /// Each actor's own controller, saved in StartTalking at the same index as in _actors so the
  /// restore can put it back.
  /// </summary>
  private List<RuntimeAnimatorController> standartNPCAnimators = new List<RuntimeAnimatorController>();
  /// <summary>
  /// NPCs whose attack target was the player; they are deactivated for the scene and reactivated on
  /// end or break.
  /// </summary>
  private List<AICharacter> aggressiveAICharacters = new List<AICharacter>();
  public UnityEvent OnStartTalking = new UnityEvent();
  public UnityEvent OnEndTalking = new UnityEvent();
  public TalkingWithNPC.TalkingStepUnityEvent OnNextStep = new TalkingWithNPC.TalkingStepUnityEvent();
  [SerializeField]
  public float _distanceCameraFormActer = 2.5f;
  /// <summary>
  /// The camera's parent, recorded in Awake so the restore can reattach the camera at zero local
  /// offset and rotation.
  /// </summary>
  private Transform _cameraContainer;
  /// <summary>
  /// Index of the next step; NextStep ends the talk once it equals the step count.
  /// </summary>
  private int _stepID;
  [SerializeField]
  private RuntimeAnimatorController _talkingAnimator;
  private RuntimeAnimatorController playerAnimator;
  [SerializeField]
  private bool destroyAfterEnd;
  private Animator player;
  /// <summary>
  /// Every MonoBehaviour on the player, disabled for the scene and re-enabled on restore; it stays
  /// null until StartTalking has run.
  /// </summary>
  private MonoBehaviour[] monoBehaviours;
  private CharLife _charLife;
  /// <summary>
  /// Set from StartTalking until EndTalking or BreakTalking; Update and OnDestroy act only while it
  /// is true.
  /// </summary>
  private bool _isTalking;

    public List<TalkingWithNPC.TalkingStep> Steps
    {
        get
        {
            return this._steps;
        }
    }

  private void Awake()
  {
    this._cameraContainer = Camera.main.transform.parent;
    this._charLife = this.GetComponentInParent<CharLife>();
  }

  private void OnEnable()
  {
    GTAQuestSystem.OnQuestCompleted += this.QuestComplete;
  }
  private void OnDisable()
  {
    GTAQuestSystem.OnQuestCompleted -= this.QuestComplete;
  }
  private void Update()
  {
    // If the NPC dies mid-conversation, the scene breaks and the current quest fails. Disabling
    // this component stops that from repeating next frame.
    if (this._isTalking && this._charLife && this._charLife.CurrentHealth <= 0.0)
    {
      this.BreakTalking();
      GTAQuestSystem.inst.CurrentQuest.Completed(false);
      this.enabled = false;
    }
  }
  private void OnDestroy()
  {
    // Only restores a running scene, and only when some actor has been destroyed; a scene with all
    // actors still alive is left as is.
    if (!this._isTalking || !this.IsBreakTalking())
      return;
    this.BreakTalking();
    TalkingUI talkingUI = UnityEngine.Object.FindObjectOfType<TalkingUI>();
    if (!talkingUI)
      return;
    UnityEngine.Object.Destroy(talkingUI.gameObject);
  }

  /// <summary>
  /// Any quest completion, success or failure, removes this component; OnDestroy then decides
  /// whether a restore is needed.
  /// </summary>
  private void QuestComplete(bool result)
  {
    UnityEngine.Object.Destroy(this);
  }

  /// <summary>
  /// True when any actor slot is null, which Unity's equality also reports for destroyed objects.
  /// </summary>
  private bool IsBreakTalking()
  {
    for (int index = 0; index < this._actors.Count; ++index)
    {
      if (this._actors[index] == null)
        return true;
    }
    return false;
  }

  public void StartTalking()
  {
    // A scene never starts with no steps or with a destroyed actor.
    if (this._steps.Count == 0 || this.IsBreakTalking())
      return;
    this._isTalking = true;
    if (this.OnStartTalking != null)
      this.OnStartTalking.Invoke();
    Camera.main.transform.SetParent(null);
    GameMenu.Instance.GetComponent<Canvas>().enabled = false;
    // The position is saved and written back after the controller swap, pinning the player where
    // it stood.
    Vector3 savedPosition = this.player.transform.position;
    this.playerAnimator = this.player.runtimeAnimatorController;
    this.player.runtimeAnimatorController = this._talkingAnimator;
    this.player.transform.position = savedPosition;
    // Keeps only the yaw, so the player stands upright.
    this.player.transform.eulerAngles = new Vector3(0.0f, this.player.transform.eulerAngles.y, 0.0f);
    this.monoBehaviours = this.player.GetComponents<MonoBehaviour>();
    foreach (MonoBehaviour monoBehaviour in this.monoBehaviours)
      monoBehaviour.enabled = false;
    foreach (AICharacter aiCharacter in UnityEngine.Object.FindObjectsOfType<AICharacter>())
    {
      if (aiCharacter.AttackTarget == this.player.transform)
      {
        this.aggressiveAICharacters.Add(aiCharacter);
        aiCharacter.gameObject.SetActive(false);
      }
    }
    // Kinematic, so physics no longer moves the player during the scene.
    this.player.GetComponent<Rigidbody>().isKinematic = true;
    for (int index = 0; index < this._actors.Count; ++index)
    {
      Vector3 actorPosition = this._actors[index].transform.position;
      this.standartNPCAnimators.Add(this._actors[index].runtimeAnimatorController);
      this._actors[index].runtimeAnimatorController = this._talkingAnimator;
      this._actors[index].transform.position = actorPosition;
      if (this._actors[index].GetComponent<Rigidbody>())
        this._actors[index].GetComponent<Rigidbody>().isKinematic = true;
    }
    Vector3 playerPosition = this.player.transform.position;
    // Actors turn toward the player on the horizontal plane only, because the target uses each
    // actor's own height.
    foreach (Animator actor in this._actors)
      actor.transform.LookAt(new Vector3(playerPosition.x, actor.transform.position.y, playerPosition.z));
    // The trigger's mesh and collider are turned off, so it no longer shows or raises trigger
    // events.
    if (this.GetComponent<MeshRenderer>() != null)
      this.GetComponent<MeshRenderer>().enabled = false;
    if (this.GetComponent<Collider>())
      this.GetComponent<Collider>().enabled = false;
    this.NextStep();
  }

  public void NextStep()
  {
    // Called once more after the last step. With 3 steps, calls at _stepID 0, 1 and 2 play lines,
    // and the fourth call ends the talk.
    if (this._stepID == this._steps.Count)
    {
      this.EndTalking();
    }
    else
    {
      // The player first faces actor 0; for an NPC step, this is then overridden toward the actual
      // speaker.
      Transform speaker = this._actors[0].transform;
      this.player.transform.LookAt(new Vector3(speaker.position.x, this.player.transform.position.y, speaker.position.z));
      if (this._steps[this._stepID].actorIsPlayer)
      {
        speaker = this.player.transform;
        Vector3 position = speaker.position;
        foreach (Animator actor in this._actors)
          actor.transform.LookAt(new Vector3(position.x, actor.transform.position.y, position.z));
      }
      else
      {
        speaker = this._actors[this._steps[this._stepID]._actorID].transform;
        this.player.transform.LookAt(new Vector3(speaker.position.x, this.player.transform.position.y, speaker.position.z));
      }
      Vector3 savedPosition = speaker.position;
      speaker.GetComponent<Animator>().SetTrigger("StartTalking");
      speaker.GetComponent<Animator>().SetFloat("BlendTalking", UnityEngine.Random.Range(0.0f, 1f));
      speaker.position = savedPosition;
      // The camera starts 1.5 units ahead of the speaker's feet, 1 to the right and 1.5 up,
      // looking at a head point 1.2 up.
      Vector3 origin = speaker.position + speaker.forward * 1.5f + speaker.right + speaker.up * 1.5f;
      Vector3 head = speaker.position + speaker.up * 1.2f;
      Transform cameraTransform = Camera.main.transform;
      cameraTransform.position = origin;
      cameraTransform.LookAt(head);
      // The Ray normalizes its direction, so the camera moves to exactly _distanceCameraFormActer
      // from the head. Origin minus head is (1.5 forward, 1 right, 0.3 up), about 1.83 long, so
      // the default 2.5 pushes the camera further out along the same line.
      Ray ray = new Ray(head, origin - head);
      Vector3 point = ray.GetPoint(this._distanceCameraFormActer);
      cameraTransform.position = point;
      // The log entry is labelled with the speaker's GameObject name, which is the player's for
      // player lines.
      if (this._steps[this._stepID].actorIsPlayer)
        QuestLogSystem.Instance.AddEntry(XLocalization.Get(this._steps[this._stepID].message), Color.white, this.player.name, Color.white);
      else
        QuestLogSystem.Instance.AddEntry(XLocalization.Get(this._steps[this._stepID].message), Color.white, this._actors[this._steps[this._stepID]._actorID].gameObject.name, Color.white);
      if (this.OnNextStep != null)
        this.OnNextStep.Invoke(this._steps[this._stepID]);
      ++this._stepID;
    }
  }

  /// <summary>
  /// Reverses StartTalking and depends on playerAnimator, monoBehaviours and standartNPCAnimators
  /// having been filled there, so it needs a prior StartTalking.
  /// </summary>
  public void EndTalking()
  {
    this._isTalking = false;
    Camera.main.transform.SetParent(this._cameraContainer);
    Camera.main.transform.localPosition = Vector3.zero;
    Camera.main.transform.localRotation = Quaternion.identity;
    GameMenu.Instance.GetComponent<Canvas>().enabled = true;
    Vector3 savedPosition = this.player.transform.position;
    this.player.runtimeAnimatorController = this.playerAnimator;
    this.player.transform.position = savedPosition;
    this.player.GetComponent<Rigidbody>().isKinematic = false;
    foreach (MonoBehaviour monoBehaviour in this.monoBehaviours)
      monoBehaviour.enabled = true;
    if (this.aggressiveAICharacters.Count > 0)
    {
      foreach (AICharacter aiCharacter in this.aggressiveAICharacters)
        aiCharacter.gameObject.SetActive(true);
    }
    // standartNPCAnimators[index] matches _actors[index] because StartTalking added them in list
    // order.
    for (int index = 0; index < this._actors.Count; ++index)
    {
      Vector3 actorPosition = this._actors[index].transform.position;
      this._actors[index].runtimeAnimatorController = this.standartNPCAnimators[index];
      this._actors[index].transform.position = actorPosition;
      if (this._actors[index].GetComponent<Rigidbody>())
        this._actors[index].GetComponent<Rigidbody>().isKinematic = false;
    }
    // With destroyAfterEnd set, the whole trigger object goes. Otherwise only its mesh is shown
    // again, and the collider turned off in StartTalking stays off.
    if (this.destroyAfterEnd)
      UnityEngine.Object.Destroy(this.gameObject);
    else if (this.GetComponent<MeshRenderer>() != null)
      this.GetComponent<MeshRenderer>().enabled = true;
    if (this.OnEndTalking == null)
      return;
    this.OnEndTalking.Invoke();
  }

  /// <summary>
  /// Only Player-tagged colliders, with steps configured, proceed. TalkingUI.Show runs before
  /// StartTalking, which can still return early if an actor is destroyed.
  /// </summary>
  private void OnTriggerEnter(Collider col)
  {
    if (!col.gameObject.CompareTag("Player"))
      return;
    if (this._steps.Count == 0)
      return;
    this.player = col.gameObject.GetComponent<Animator>();
    TalkingUI.Show();
    this.StartTalking();
  }

  /// <summary>
  /// Performs the same restore as EndTalking, except that destroyed actors are skipped, since this
  /// runs after an actor is gone or the NPC died.
  /// </summary>
  private void BreakTalking()
  {
    this._isTalking = false;
    Camera.main.transform.SetParent(this._cameraContainer);
    Camera.main.transform.localPosition = Vector3.zero;
    Camera.main.transform.localRotation = Quaternion.identity;
    GameMenu.Instance.GetComponent<Canvas>().enabled = true;
    Vector3 savedPosition = this.player.transform.position;
    this.player.runtimeAnimatorController = this.playerAnimator;
    this.player.transform.position = savedPosition;
    this.player.GetComponent<Rigidbody>().isKinematic = false;
    foreach (MonoBehaviour monoBehaviour in this.monoBehaviours)
      monoBehaviour.enabled = true;
    if (this.aggressiveAICharacters.Count > 0)
    {
      foreach (AICharacter aiCharacter in this.aggressiveAICharacters)
        aiCharacter.gameObject.SetActive(true);
    }
    for (int index = 0; index < this._actors.Count; ++index)
    {
      // A destroyed actor tests false and is skipped, while the index still lines up with the
      // saved controllers.
      if (this._actors[index])
      {
        Vector3 actorPosition = this._actors[index].transform.position;
        this._actors[index].runtimeAnimatorController = this.standartNPCAnimators[index];
        this._actors[index].transform.position = actorPosition;
        if (this._actors[index].GetComponent<Rigidbody>())
          this._actors[index].GetComponent<Rigidbody>().isKinematic = false;
      }
    }
    if (this.destroyAfterEnd)
      UnityEngine.Object.Destroy(this.gameObject);
    else if (this.GetComponent<MeshRenderer>() != null)
      this.GetComponent<MeshRenderer>().enabled = true;
    if (this.OnEndTalking == null)
      return;
    this.OnEndTalking.Invoke();
  }

  /// <summary>
  /// One line of dialogue. The message is looked up through XLocalization.Get, and _actorID is used
  /// only when actorIsPlayer is false.
  /// </summary>
  [Serializable]
  public class TalkingStep
  {
    [SerializeField]
    public int _actorID;
    [SerializeField]
    public string message;
    public bool actorIsPlayer;
  }

  /// <summary>
  /// A serializable event type, so OnNextStep can carry the step just played and be wired in the
  /// Inspector.
  /// </summary>
  [Serializable]
  public class TalkingStepUnityEvent : UnityEvent<TalkingWithNPC.TalkingStep>
  {
  }
}
