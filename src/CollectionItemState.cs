/// <summary>
/// State of a collection card. Saved in PlayerPrefs as an int, so the order must not change.
/// </summary>
public enum CollectionItemState
{
    Close,
    Progress,
    Success,
    Open
}
