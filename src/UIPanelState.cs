/// <summary>
/// Which panel GTAUIManager shows.
/// </summary>
public enum UIPanelState
{
    move,
    fight,
    inCar,
    universal,
    character,
    missionComplete,
    missionAccept,
    miniMap
}
