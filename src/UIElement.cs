/// <summary>
/// Which control a UIManagebleElement is, so tutorials and the UI manager can find it.
/// </summary>
public enum UIElement
{
    aids,
    carEnterButton,
    energy,
    hitButton,
    questButton,
    superPowerButton,
    takeGun
}
