/*
 * Throwing weapon type that adds nothing to ThrowingWeapon.
 */
using UnityEngine;

public class MolotovCocktail : ThrowingWeapon
{
    public MolotovCocktail()
    {
    }
}
