/// <summary>
/// Kind of a UIManagebleElement; only a Button gets a click listener from tutorial steps.
/// </summary>
public enum UIElementType
{
    Button
}
