/*
 * A scene-wide hub of public delegate fields for NPC spawn, damage and death. Listeners add
 * handlers and other code invokes the delegates.
 */
using System;
using UnityEngine;

public class NPCEventMaster : MonoBehaviour
{
    static NPCEventMaster instance;
    
    /// <summary>
    /// Finds the instance with FindObjectOfType on first use and caches it, returning null when the
    /// scene has none.
    /// </summary>
    public static NPCEventMaster Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NPCEventMaster>();
            }

            return instance;
        }
    }

    #region Events
    public Action<CharLife> OnNPCSpawned;
    public Action<CharLife, GameObject> OnNPCDamaged;
    public Action<CharLife> OnNPCDied;
    #endregion
}
