/*
 * Pairs an NPC category with the prefab spawned for it.
 */
using UnityEngine;

[System.Serializable]
public class NpcItem
{
	public NpcTypes.NpcType npcType;
	public Transform npcPrefab;
}
