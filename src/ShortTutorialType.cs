/// <summary>
/// One value per short tutorial, one for each activator that starts it. FirstExpirienceController
/// indexes its arrays and the saved progress by the int value, so the values stay 0..n-1 and keep
/// their order.
/// </summary>
public enum ShortTutorialType
{
    getQuest,
    enterCar,
    rideCar,
    takeGun,
    shoot
}
