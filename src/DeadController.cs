/*
 * Keeps a persistent death counter in PlayerPrefs under one key, read as 0 when unset; AddDead
 * reads, increments and writes it back.
 */
using UnityEngine;

public class DeadController
{
    static string _nameCountDeadPrefs = "count_dead_for_game";

    public static int GetCountDead()
    {
        return PlayerPrefs.GetInt(_nameCountDeadPrefs, 0);
    }
    
    public static void AddDead()
    {
        SetCountDead(GetCountDead() + 1);
    }

    public static void SetCountDead(int count)
    {
        PlayerPrefs.SetInt(_nameCountDeadPrefs, count);
    }
}
