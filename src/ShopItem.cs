/*
 * Serializable shop entry whose owned count is kept in PlayerPrefs under a key built from its id
 * and can be capped by maxCount.
 */
using UnityEngine;
[System.Serializable]
public class ShopItem
{
    public string id;
    public string name;
    public string description;
    public float cost;
    public ShopItemPaymentType paymentType;
    public InAppIDs inappIDs;
    public Sprite icon;    
    public int maxCount;
    public int buyCount;
    public int CurrentCount
    {
        get
        {
            return (PlayerPrefs.GetInt("ShopItemCount_" + id, 0));
        }
        set
        {
            PlayerPrefs.SetInt("ShopItemCount_" + id, value);
        }
    }
    public void AddCount()
    {
        // Each purchase adds buyCount to both the player's gold and the count. With maxCount 3,
        // count 2 and buyCount 5, the count is clamped to 3 while gold still gains 5.
        CharParameters_Kostil.inst.Money += buyCount;
        CurrentCount += buyCount;
        if (maxCount > 0)
            CurrentCount = Mathf.Clamp(CurrentCount, 0, maxCount);

    }
    public void RemoveCount(int count)
    {
        CurrentCount -= count;
        if (maxCount > 0)
            CurrentCount = Mathf.Clamp(CurrentCount, 0, maxCount);
    }
    public bool HasMaxCount
    { 
        get
{
if (maxCount > 0)
if (CurrentCount >= maxCount)
return true;
return false;
}
}
}
