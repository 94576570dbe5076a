/*
 * Melee weapon whose attack methods do nothing, and whose Shooting coroutine ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fist : MeeleeWeapon
{

    public Fist()
    {
    }

    public override void SingleAttack(float strength)
    {
    }

    public override void StartAttack(float strength)
    {
    }

    public override void StopAttack()
    {

    }

    public override IEnumerator Shooting(float strength)
    {
        yield break;
    }
}
