/*
 * Melee weapon type that adds nothing to MeeleeWeapon.
 */
using UnityEngine;

public class Knife : MeeleeWeapon {

	public Knife()
	{
	}

}
