/*
 * Temporarily swaps a character's animator controller for the kneel sequence and puts the pose
 * back afterwards. SwitchAnimator saves every humanoid bone's rotation plus the root position and
 * rotation, changes the controller and reapplies the saved pose so the body does not snap. The
 * OnEnd methods forward the sit and stand callbacks, and OnEndStendingUp also restores the
 * original controller and pose, then removes the component. Update ends the sequence early once
 * the character can no longer stand.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombDeminingSwitchAnimatorControler : MonoBehaviour
{
    RuntimeAnimatorController _lastAnimatorController;
    UnityEngine.Events.UnityAction _onSitDownKnee;
    UnityEngine.Events.UnityAction _onStandingup;
    UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _GTAThirdPersonCharacter;

    Vector3 _lastEulerangles;
    Vector3 _lastPosition;
    [System.Serializable]
    public class DataBone
    {
        public HumanBodyBones humanBodyBones;
        public Quaternion localRotation;
        public DataBone(Transform transform, HumanBodyBones humanBodyBones)
        {
            this.humanBodyBones = humanBodyBones;
            // The world rotation is stored, and Set writes it back as a world rotation.
            localRotation = transform.rotation;
        }
        public void Set(Transform transform)
        {
            transform.rotation = localRotation;
        }
    }
    List<DataBone> listBones = new List<DataBone>();
    public void SaveBones()
    {
        // Replaces any earlier snapshot, so RestoreBones applies whichever call came last, which
        // may differ from the one SaveLastCoordinate made.
        listBones = new List<DataBone>();

        Animator animator = GetComponent<Animator>();
        System.Array humanBodyBones = System.Enum.GetValues(typeof(HumanBodyBones));
        foreach (HumanBodyBones item in humanBodyBones)
        {
            Transform humanBodyBone = animator.GetBoneTransform(item);
            // Bones the avatar lacks come back null and are not stored.
            if (humanBodyBone)
                listBones.Add(new DataBone(humanBodyBone, item));
        }
    }
    void RestoreBones()
    {
        Animator animator = GetComponent<Animator>();
        foreach (var item in listBones)
        {
            Transform humanBodyBone = animator.GetBoneTransform(item.humanBodyBones);
            item.Set(humanBodyBone);
        }
    }

    void SaveLastCoordinate()
    {
        SaveBones();
        _lastEulerangles = transform.eulerAngles;
        _lastPosition = transform.position;
    }

    void RestoreLastCoordinate()
    {
        RestoreBones();
        transform.eulerAngles = _lastEulerangles;
        transform.position = _lastPosition;
    }

    public void SwitchAnimator(RuntimeAnimatorController animatorController,
        UnityEngine.Events.UnityAction onSitDownKnee,
        UnityEngine.Events.UnityAction onStandingup)
    {
        _onSitDownKnee = onSitDownKnee;
        _onStandingup = onStandingup;

        Animator animator = GetComponent<Animator>();

        //Бекап
        _lastAnimatorController = animator.runtimeAnimatorController;
        SaveLastCoordinate();

        //переключение
        animator.runtimeAnimatorController = animatorController;
        // Resets any speed left over on this Animator from an earlier sequence.
        animator.speed = 1;

        //Фикс откатывания
        RestoreLastCoordinate();
    }
    public void StendingUp(bool isFaster = false)
    {
        Animator animator = GetComponent<Animator>();
        if (isFaster)
            animator.speed = 5;
        // Fires the kneel controller's Standingup trigger; isFaster raises the speed to 5 to
        // shorten the stand-up.
        animator.SetTrigger("Standingup");
    }
    public void FastBackSwitch()
    {
        Animator animator = GetComponent<Animator>();
        // Switches back without playing the stand-up, invoking callbacks or removing the
        // component.
        animator.runtimeAnimatorController = _lastAnimatorController;
        RestoreLastCoordinate();
    }

    public void OnEndSitDownKnee()
    {
        // Has no null check, so SwitchAnimator must have run first.
        _onSitDownKnee.Invoke();
    }

    public void OnEndStendingUp()
    {
        Animator animator = GetComponent<Animator>();
        animator.speed = 1f;
        animator.runtimeAnimatorController = _lastAnimatorController;
        RestoreLastCoordinate();
        _onStandingup.Invoke();
        // Because the component removes itself, each sequence needs a new instance from
        // AddComponent.
        Destroy(this);
    }

    private void Update()
    {
        //Зарегдоллило =>> остановка присада
        if(IsRagdolled())
        {
            GameObject playr = GameObject.FindGameObjectWithTag("Player");
            if(playr)
                Destroy(playr.GetComponent<AroundToTarget>());

            // Uses the normal end path, so the controller, pose and stand-up callback are all
            // restored.
            OnEndStendingUp();
            enabled = false;
        }
    }

    bool IsRagdolled()
    {
        // Looks up the character lazily; without one, the object is never treated as ragdolled.
        if (!_GTAThirdPersonCharacter)
            _GTAThirdPersonCharacter = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        if (_GTAThirdPersonCharacter == null)
            return false;
        return !_GTAThirdPersonCharacter.GetIsStandable();
    }
}
