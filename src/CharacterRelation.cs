using System;

/// <summary>
/// How one group feels about another, stored in FractionMap. A negative fear makes an NPC flee
/// that group, zero or more makes it fight; respect decides whose side it takes.
/// </summary>
[Serializable]
public class CharacterRelation
{
    public float fear;
    public float respect;
}
