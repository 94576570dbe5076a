/*
 * Timeline actor action that drives the assigned RangedWeapon rather than the actor. Trigger loads
 * 99 rounds and fires one shot, every update sets ammo back to 99, and End stops the weapon's
 * attack. The Actor argument matters only to SetTime's null check.
 */
using UnityEngine;
using CinemaDirector;


[CutsceneItem("Weapon", "Shoot", CutsceneItemGenre.ActorItem)]
public class CutsceneRangedWeaponFire : CinemaActorAction
{
    public RangedWeapon targetWeapon;

    [SerializeField] private RevertMode editorRevertMode;
    [SerializeField] private RevertMode runtimeRevertMode;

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

    public override void Trigger(GameObject Actor)
    {
        // Ammo is set before the shot, so SingleAttack does not return early on an empty magazine.
        targetWeapon.WeaponAmmo = 99;
        targetWeapon.SingleAttack(0.0f);
    }

    public override void End(GameObject Actor)
    {
        targetWeapon.StopAttack();
    }

    public override void UpdateTime(GameObject Actor, float time, float deltaTime)
    {
        targetWeapon.WeaponAmmo = 99;
    }

    public override void SetTime(GameObject Actor, float time, float deltaTime)
    {
        // Scrubbing outside [0, Duration] leaves the ammo untouched.
        if (Actor != null && time >= 0 && time <= Duration)
        {
            UpdateTime(Actor, time, deltaTime);
        }
    }
}
