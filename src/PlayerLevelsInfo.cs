/*
 * Serializable coefficients for player levels and for gold, laid out like Achievement's A, B, C, Z
 * and Pow modifiers, with power 2 by default.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevelsInfo
{
    public int levelAMod = 100;
    public int levelBMod = 500;
    public int levelCMod;
    public int levelZMod;
    public int levelPow = 2;
    public int levelExpA;
    public int goldAMod = 10;
    public int goldBMod = 50;
    public int goldCMod;
    public int goldZMod;
    public int goldPow = 2;
}
