/*
 * Timeline actor action that makes the actor's CutsceneCharacterController shoot for the length of
 * the action. Trigger caches the controller and starts firing, each update sets the current
 * weapon's ammo back to 99, and End stops shooting.
 */
using UnityEngine;
using CinemaDirector;


[CutsceneItem("Character", "Shoot", CutsceneItemGenre.ActorItem)]
public class CutsceneCharacterControllerShoot : CinemaActorAction
{
    [SerializeField] private RevertMode editorRevertMode;
    [SerializeField] private RevertMode runtimeRevertMode;
    private CutsceneCharacterController character;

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
        character = actor.GetComponent<CutsceneCharacterController>();
        if (character != null)
            character.Shoot();
    }

    public override void UpdateTime(GameObject Actor, float time, float deltaTime)
    {
        // Does nothing until Trigger has found a controller that has a current weapon. Refilling
        // every frame keeps the magazine from emptying while the action lasts.
        if (character && character.currentWeapon)
            character.currentWeapon.WeaponAmmo=99;
    }

    public override void SetTime(GameObject Actor, float time, float deltaTime)
    {
        // Times outside [0, Duration] are ignored. For example, with Duration 2, time 2.5 changes
        // nothing.
        if (Actor != null && time >= 0 && time <= Duration)
        {
            UpdateTime(Actor, time, deltaTime);
        }
    }

    public override void End(GameObject Actor)
    {
        // Uses the controller cached by Trigger.
        if (character != null)
            character.StopShooting();
    }
}
