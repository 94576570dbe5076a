/// <summary>
/// Group a character belongs to. FractionMap keeps one CharacterRelation per pair of groups,
/// indexed by the enum's int value, so the values must stay 0..n-1.
/// </summary>
public enum CharacterFraction
{
    StandartNPC,
    Enemy
}
