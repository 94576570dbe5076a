/// <summary>
/// Action type a tutorial step is marked with in the inspector; the game never reads it.
/// </summary>
public enum ShortTutorialStepActionType
{
}
