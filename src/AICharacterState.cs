/// <summary>
/// States of an NPC's state machine; AICharacter.ChangeState picks the behaviour for each.
/// None comes first, so an unset state means no behaviour.
/// </summary>
public enum AICharacterState
{
    None,
    Neutral,
    Patrol,
    Follow,
    Attack,
    GetOutFromCar,
    Escape,
    DrivingCar
}
