/*
 * Ranged weapon type that adds nothing to RangedWeapon.
 */
using UnityEngine;

public class Pistol : RangedWeapon {

	public Pistol()
	{
	}

}
