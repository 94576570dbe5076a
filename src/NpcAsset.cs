using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Scriptable object that contains a collection of all available npcs. There can be only one instance of this class in the project. 
/// If you want to add new npcs - just drag and drop them into the Npcs list from the inspector.
/// </summary>
public class NpcAsset : ScriptableObject
{
    #region singleton Init
    /// <summary>
    /// Raised once, when the instance is first loaded or created.
    /// </summary>
    public static System.Action OnNPCAssetLoad;
    private const string NPCAssetPath = "Resources";
    private const string NPCAssetName = "NpcAsset";
    private const string NPCAssetExtension = ".asset";

    private static NpcAsset instance;
    public static NpcAsset Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads "NpcAsset" from Resources; if that fails an empty instance is created, so
                // later lookups throw.
                instance = Resources.Load<NpcAsset>(NPCAssetName);
                if (instance == null)
                {
                    instance = CreateInstance<NpcAsset>();
                }
                if (OnNPCAssetLoad != null) OnNPCAssetLoad();
            }

            return instance;
        }
    }
    #endregion

    public List<NpcItem> Npcs = new List<NpcItem>();

    /// <summary>
    /// Throws when no prefab has the name; with duplicates the first is returned.
    /// </summary>
    public Transform GetExactNpc(string npcName)
    {
        Transform[] npc = Npcs.Where(item => item.npcPrefab.name.Equals(npcName)).Select(item => item.npcPrefab).ToArray();
        if (npc.Count() < 1) throw new System.Exception("There is no Npc with such name.");
        if (npc.Count() > 1) Debug.Log("There are too many Npcs with such name. Returning the first one.");
        return npc[0];
    }

    /// <summary>
    /// NpcType.none picks from the whole list; any other type picks only among matching entries and
    /// throws if there are none.
    /// </summary>
    public Transform GetRandomNpc(NpcTypes.NpcType requiredType = NpcTypes.NpcType.none)
    {
        if (requiredType == NpcTypes.NpcType.none)
        {
            if (Npcs.Count < 1) throw new System.Exception("There is no Npc.");
            return Npcs[Random.Range(0, Npcs.Count)].npcPrefab;
        }

        var npc = Npcs.Where(item => item.npcType.Equals(requiredType)).Select(item => item.npcPrefab).ToArray();

        if (npc.Count() < 1)
            throw new System.Exception("There is no Npc with such type.");

        return npc[Random.Range(0, npc.Count())];
    }
}

/// <summary>
/// Класс помогает визуально определить типы NPC
/// </summary>
public class NpcTypes : MonoBehaviour
{
    public enum NpcType
    {
        none,
        mainCharacter,
        footPassangers,
        shooters,
        bosses,
        criminals,
        cops,
        footPassangersAggressive,
        footWaliker
    }
}
