/*
 * Registers two Cinema Director actor events for cutscene characters. One turns the actor toward a
 * target transform, and the other swaps its weapon by ID. Both look up CutsceneCharacterController
 * on the actor and do nothing when it is absent.
 */
using UnityEngine;
using CinemaDirector;

[CutsceneItem("Character", "Aim", CinemaDirector.CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerAim : CinemaActorEvent
{
    public Transform aimTarget;

    /// <summary>
    /// The revert modes are only stored and exposed here. Reverse is empty, so playing the cutscene
    /// backwards leaves the actor's facing as it was.
    /// </summary>
    [SerializeField]
    private RevertMode editorRevertMode;
    [SerializeField]
    private RevertMode runtimeRevertMode;

    public RevertMode EditorRevertMode
    {
        get { return editorRevertMode; }
        set { editorRevertMode = value; }
    }

    public RevertMode RuntimeRevertMode
    {
        get { return runtimeRevertMode; }
        set { runtimeRevertMode = value; }
    }

    public override void Trigger(GameObject actor)
    {
        CutsceneCharacterController c = actor.GetComponent<CutsceneCharacterController>();
        if (c != null) c.Aim(aimTarget.position);
    }

    public override void Reverse(GameObject actor)
    {
    }
}



[CutsceneItem("Character", "ChangeWeapon", CinemaDirector.CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerChangeWeapon : CinemaActorEvent
{
    CutsceneCharacterController character;
    public Weapon.WeaponID weapon;
    public override void Trigger(GameObject Actor)
    {
        // The controller found on each trigger is kept in a field and replaces the previous one.
        character = Actor.GetComponent<CutsceneCharacterController>();
        if(character) character.SetCurrentWeapon(weapon);
    }
}
