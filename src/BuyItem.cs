/*
 * Shop button that grants an aid kit or an energy drink, paid for with gold or a rewarded video.
 * Start routes clicks to OnClick, which picks a path by typeObtaining. The gold path parses the
 * price label, checks and deducts money, and adds the item to the inventory. The video path asks
 * AdsManager and grants the item in the callback. Both success paths end in SubjectRecived, which
 * disables the button, so each button grants its item once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItem : MonoBehaviour 
{
    public enum TypeObtaining
    {
        GOLD,
        REWARDEDVIDEO,
    }

    public enum TypeItem
    {
        AID,
        ENERGETIC,
    }

    public TypeObtaining typeObtaining;
    public TypeItem typeItem;
    /// <summary>
    /// The label text is parsed with int.Parse as the cost, so it must hold a plain integer.
    /// </summary>
    public Text price;
    public GameObject check;
    public GameObject center;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);  
    }

    void OnClick()
    {
        switch(typeObtaining)
        {
            case TypeObtaining.REWARDEDVIDEO:
            RewardedVideoBuyItem();
            break;
            
            case TypeObtaining.GOLD:
            LocalBuyItem();
            break;
        }

    }

    void SubjectRecived()
    {
        check.SetActive(true);
        center.SetActive(false);
        GetComponent<Button>().interactable = false;
    }

    void LocalBuyItem()
    {
     // Here the inventory comes from the user-control singleton, while the video callback finds it
     // by the "Player" tag.
     CharInventory inv = UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl.inst.GetComponent<CharInventory>();

        switch(typeItem)
        {
            case TypeItem.AID:
            // Example: Money 120 and price "100" pass the check, and Money becomes 20.
            if (CharParameters_Kostil.inst.Money >= int.Parse(price.text))
            {
                CharParameters_Kostil.inst.Money -= int.Parse(price.text);
                inv.AidKit += 1;
                
                UINotification.ShowNotification(null, XLocalization.Get("You got a medical aid"), 3f, true, null, UINotificationParameters.TopSmall);
                SubjectRecived();
            }
            else
                UINotification.ShowNotification(null, XLocalization.Get("idNoMoney"), 3f, true, null, UINotificationParameters.TopSmall);
            break;

            case TypeItem.ENERGETIC:
            if (CharParameters_Kostil.inst.Money >= int.Parse(price.text))
            {
                CharParameters_Kostil.inst.Money -= int.Parse(price.text);
                inv.EnergyDrink += 1;
                
                UINotification.ShowNotification(null, XLocalization.Get("You got an energy drink"), 3f, true, null, UINotificationParameters.TopSmall);
                SubjectRecived();
            }
            else
                UINotification.ShowNotification(null, XLocalization.Get("idNoMoney"), 3f, true, null, UINotificationParameters.TopSmall);
            break;
        }

    }

    void RewardedVideoBuyItem()
    {
        // With no AdsManager instance, the click does nothing.
        if (AdsManager.Instance != null)
            AdsManager.Instance.ShowRewardedVideo1("2", OnRewardedVideoShowing);
    }

    void OnRewardedVideoShowing()
    {
        var mc = GameObject.FindGameObjectWithTag("Player").GetComponent<CharInventory>();

        switch(typeItem)
        {
            case TypeItem.AID:
            // Analytics events are sent before the item is granted.
            MediatorUnityAnalytics.ClickButton("RV_QUEST_Get_Med_Aid");
            MediatorUnityAnalytics.ShowRewardedVideo();
            mc.AidKit += 1;
            
            UINotification.ShowNotification(null, XLocalization.Get("You got a medical aid"), 3f, true, null, UINotificationParameters.TopSmall);
            SubjectRecived();
            break;

            case TypeItem.ENERGETIC:
            MediatorUnityAnalytics.ClickButton("RV_QUEST_Get_enegry_drink");
            MediatorUnityAnalytics.ShowRewardedVideo();  
            mc.EnergyDrink += 1;
            
            UINotification.ShowNotification(null, XLocalization.Get("You got an energy drink"), 3f, true, null, UINotificationParameters.TopSmall);
            SubjectRecived();  
            break;
        }
    }
}
