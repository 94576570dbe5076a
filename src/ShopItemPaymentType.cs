/// <summary>
/// How a shop item is paid for: not sold, with gold, by sharing, or by watching a video ad.
/// </summary>
public enum ShopItemPaymentType
{
    NONE,
    GOLD,
    SHARING,
    VIDEOADS
}
