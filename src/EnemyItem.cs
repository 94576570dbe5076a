/*
 * Serializable record pairing an NPC type with a count, a random flag and a key name.
 */
using System;

[Serializable]
public class EnemyItem
{
  public NpcTypes.NpcType npcType;
  public int count;
  public bool isRandom;
  public string keyName;
}
