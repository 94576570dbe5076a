/*
 * A dialogue quest step. When the player enters its trigger, the talking UI is shown and
 * StartTalking freezes the player and each actor, swaps their animators for a shared talking
 * controller and detaches the main camera. Each NextStep call then plays one TalkingStep: it
 * triggers the speaker's animation, frames the camera, turns the characters, logs the localized
 * line and raises OnNextStep. The call after the last step runs EndTalking, which restores what
 * StartTalking changed, reports success, and then destroys the object or shows its mesh again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EQI_TalkWithNPC : EventQuestItem
{

    #region UnityEvents
    [Serializable]
    public class TalkingStepUnityEvent : UnityEvent<TalkingStep>
    {
    }

    public UnityEvent OnStartTalking = new UnityEvent();
    public UnityEvent OnEndTalking = new UnityEvent();
    public TalkingStepUnityEvent OnNextStep = new TalkingStepUnityEvent();
    #endregion

    #region Public Variables
    [Serializable]
    public class TalkingStep
    {
        /// <summary>
        /// Indexes into _actors, and is read only when actorIsPlayer is false.
        /// </summary>
        [SerializeField]
        public int _actorID;

        [SerializeField]
        public string message;

        public bool actorIsPlayer;
    }
    public List<TalkingStep> Steps
    {
        get { return _steps; }
    }
    public Vector3 deltaPositionCamera;
    #endregion

    #region Private Variables
    [SerializeField]
    private List<TalkingStep> _steps = new List<TalkingStep>();
    /// <summary>
    /// Order matters here. _actorID values index this list, the saved controllers are stored in the
    /// same order, and _actors[0] is who the player faces by default at each step.
    /// </summary>
    [SerializeField]
    private List<Animator> _actors = new List<Animator>();
    /// <summary>
    /// The camera's parent captured in Awake. EndTalking reattaches the camera to it with zero
    /// local offset.
    /// </summary>
    private Transform _cameraContainer;
    /// <summary>
    /// Index of the next step to play. NextStep advances it after each message and ends the talk
    /// when it equals the step count.
    /// </summary>
    private int _stepID;

    [SerializeField]
    private RuntimeAnimatorController _talkingAnimator;
    private RuntimeAnimatorController playerAnimator;
    private List<RuntimeAnimatorController> standartNPCAnimators = new List<RuntimeAnimatorController>();

    [SerializeField]
    private bool destroyAfterEnd;

    /// <summary>
    /// Set from the colliding player's Animator in OnTriggerEnter. StartTalking, NextStep and
    /// EndTalking all need it set.
    /// </summary>
    private Animator player;
    #endregion

    #region MonoBehaviour Callbacks

    void Awake()
    {
        _cameraContainer = Camera.main.transform.parent;
    }

    #endregion
    #region Misc Methods
    public void StartTalking()
    {
        // With no steps nothing is changed, so nothing needs restoring later.
        if (_steps.Count == 0) return;
        if (OnStartTalking != null)
            OnStartTalking.Invoke();
        
        // unparent camera
        Camera.main.transform.SetParent(null);
        
        // swith to talking UI
        GameMenu.Instance.GetComponent<Canvas>().enabled = false;

        // change player animator
        Vector3 pos = player.transform.position;

        // change animator to talking animator
        playerAnimator = player.runtimeAnimatorController;
        // The position is saved before the controller swap and reapplied after it, so the
        // character stays in place. The same is done for every actor below and again in
        // EndTalking.
        player.runtimeAnimatorController = this._talkingAnimator;

        player.transform.position = pos;

        // disable player components
        player.GetComponent<Rigidbody>().isKinematic = true;

        // change actors animators
        for (int i = 0; i < this._actors.Count; i++)
        {
            var position = this._actors[i].transform.position;

            //change animator and save old ones
            this.standartNPCAnimators.Add(this._actors[i].runtimeAnimatorController);
            // Saved controllers are stored by actor index, so EndTalking restores _actors[i] from
            // standartNPCAnimators[i].
            this._actors[i].runtimeAnimatorController = this._talkingAnimator;
            
            this._actors[i].transform.position = position;

            // Making the bodies kinematic keeps physics from moving the actors during the scene.
            if (this._actors[i].GetComponent<Rigidbody>())
                this._actors[i].GetComponent<Rigidbody>().isKinematic = true;;
        }

        // look at each other
        Vector3 playerLookAtPosition = player.transform.position;
        // Every actor turns toward the player's position.
        foreach (Animator monster in this._actors)
            monster.gameObject.transform.LookAt(playerLookAtPosition);

        // disable itemrenderer
        if(this.GetComponent<MeshRenderer>()!=null)
        this.GetComponent<MeshRenderer>().enabled = false;

        // disable itemcollider
        if (this.GetComponent<Collider>())
            this.GetComponent<Collider>().enabled = false;

        // next step
        this.NextStep();
    }

    /// <summary>
    /// Shows the step at _stepID and advances the index. The call after the last step ends the talk
    /// instead; for example, with 3 steps the fourth call finds _stepID equal to 3 and runs
    /// EndTalking.
    /// </summary>
    public void NextStep()
    {

        // if end of list then break
        if (this._stepID == this._steps.Count)
        {
            this.EndTalking();
            return;
        }

        // get actor transform info
        Transform actorTransform = null;
        Animator actorAnimator = null;

        // character look at the talking actor
        actorTransform = this._actors[0].transform;
        // By default the player faces the first actor. For an NPC line, this is replaced below by
        // the speaking actor.
        player.transform.LookAt(actorTransform.position);

        if (this._steps[this._stepID].actorIsPlayer)
        {
            actorTransform = player.transform;

            Vector3 lookAtPosition = actorTransform.transform.position;
            // actor look at the player
            foreach (Animator monster in this._actors)
                monster.gameObject.transform.LookAt(lookAtPosition);
        }
        else
        {
            // The speaking NPC is taken from _actors using the step's _actorID.
            actorTransform = this._actors[this._steps[this._stepID]._actorID].transform;

            // character look at the talking actor
            player.transform.LookAt(actorTransform.position);
        }


        Vector3 pos = actorTransform.transform.position;

        // The speaker's Animator receives the StartTalking trigger and a random BlendTalking value
        // between 0 and 1.
        actorAnimator = actorTransform.GetComponent<Animator>();
        actorAnimator.SetTrigger("StartTalking");
        actorAnimator.SetFloat("BlendTalking", UnityEngine.Random.Range(0f, 1f));
        actorTransform.transform.position = pos;

        // Move camera
        Camera.main.transform.transform.position = actorTransform.position + actorTransform.forward * 1.5f + actorTransform.right *1f + actorTransform.up *1.5f+deltaPositionCamera;
        // With the placement above, the camera sits 1.5 units in front of, 1 unit right of and 1.5
        // units above the speaker, shifted by deltaPositionCamera. It looks at a point 1.2 units
        // above the speaker's origin.
        Camera.main.transform.transform.LookAt(actorTransform.position + actorTransform.up * 1.2f);

        // Print message
        Color DefaultMessageColor = Color.white;
        // The log entry carries the localized message and is named after the player object or the
        // speaking actor's object.
        if (this._steps[this._stepID].actorIsPlayer)
            QuestLogSystem.Instance.AddEntry(XLocalization.Get( this._steps[this._stepID].message), Color.white, player.name, DefaultMessageColor);
        else
            QuestLogSystem.Instance.AddEntry(XLocalization.Get(this._steps[this._stepID].message), Color.white, this._actors[this._steps[this._stepID]._actorID].gameObject.name, DefaultMessageColor);

        if (OnNextStep != null)
            OnNextStep.Invoke(this._steps[this._stepID]);

        // The index advances last, so OnNextStep listeners receive the step that was just shown.
        this._stepID++;
    }

    /// <summary>
    /// Reverses StartTalking: the camera is reparented with zero local position and rotation, and
    /// the menu canvas returns. The saved controllers and non-kinematic bodies are restored to the
    /// player and to each actor by index. OnEndTalking listeners run before the quest base receives
    /// success through OnEnd, and only then is the object destroyed or its mesh re-enabled.
    /// </summary>
    public void EndTalking()
    {
        // return control to the camera
        Camera.main.transform.SetParent(this._cameraContainer);
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.localRotation = Quaternion.identity;

        // switch to normal menu
        GameMenu.Instance.GetComponent<Canvas>().enabled = true;

        // return originally animators
        Vector3 pos = player.transform.position;
        player.runtimeAnimatorController = this.playerAnimator;
        player.transform.position = pos;

        // enable player components
        player.GetComponent<Rigidbody>().isKinematic = false;

        for (int i = 0; i < this._actors.Count; i++)
        {
            pos = this._actors[i].transform.position;
            this._actors[i].runtimeAnimatorController = this.standartNPCAnimators[i];
            this._actors[i].transform.position = pos;

            if (this._actors[i].GetComponent<Rigidbody>())
                this._actors[i].GetComponent<Rigidbody>().isKinematic = false; ;
        }

        if (OnEndTalking != null)
            OnEndTalking.Invoke();

        OnEnd(true);

        // destroy after the end of the talk
        if (destroyAfterEnd)
            Destroy(this.gameObject);
        else if(this.GetComponent<MeshRenderer>()!=null)
            this.GetComponent<MeshRenderer>().enabled = true;
    }

    #endregion

    #region Trigger Callbacks
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Only a Player-tagged collider with at least one step starts a talk. The UI is shown
            // before StartTalking, so its listeners can be registered when the first step is
            // raised.
            if (this._steps.Count == 0) return;
            player = col.gameObject.GetComponent<Animator>();
            EQI_TalkingUI.Show();
            this.StartTalking();
        }
    }
    #endregion
    protected void OnEnd(bool result)
    {
        base.OnEnd(result);
    }
}
