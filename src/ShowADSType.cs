/// <summary>
/// How a rewarded video is offered: always at once, or after a confirm dialog for the first
/// several times.
/// </summary>
public enum ShowADSType
{
    always,
    severalTimes
}
