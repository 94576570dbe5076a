/*
 * ScriptableObject shop catalogue loaded lazily from a Resources asset named Shop, with flags for
 * shop, ads, in-apps, gold and sharing. BuyItem settles a purchase by payment type: gold is
 * checked and taken at once, while sharing and rewarded video grant the item from callbacks. Each
 * grant adds to the item's count, then raises the static onBuySuccess event before the caller's
 * success callback. RestorePurchase grants an item found by its in-app id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;
using Facebook.Unity;

public class Shop : ScriptableObject
{
	private const string ShopPath = "Resources";
	private const string ShopAssetName = "Shop";
	private const string ShopAssetExtension = ".asset";

	public List<ShopItem> items = new List<ShopItem>();

	private static Shop instance;
	public bool useShop;
	public bool useAds;
	public bool useInApps;
	public bool useGold;
	public bool useSharing;

   

	public static Shop Instance{
		get{
			if (instance == null){
				instance = Resources.Load<Shop>(ShopAssetName);
				if (instance == null)
					instance = CreateInstance<Shop>();
			}
			return instance;
		}
	}

	public delegate void BuySuccessDelegate(ShopItem item);

	public delegate void BuyFailureDelegate();

	public static event BuySuccessDelegate onBuySuccess;

	public ShopItem GetItemByID(string id){
        
		ShopItem item = items.Find(x => x.id == id);

		if (item == null)
			Debug.LogWarningFormat("[Shop] Shop item with the given id : [{0}] not found", id);
		return item;
	}

	public void BuyItem(ShopItem item, BuySuccessDelegate success = null, BuyFailureDelegate error = null){
		// Items at their cap fail through the error callback before any payment is attempted.
		if (item.HasMaxCount) {
			if (error != null)
				error ();
			return;
		}
			switch (item.paymentType) {
			case ShopItemPaymentType.GOLD:
				// The cost is compared as stored but removed after an int cast, so a cost of 9.5
				// needs 9.5 gold yet takes 9.
				if (AchievementsManager.CurrentGold >= item.cost) {
					AchievementsManager.RemoveGold ((int)item.cost);
					item.AddCount ();
					if (onBuySuccess != null)
						onBuySuccess (item);
					if (success != null)
						success (item);
				} else if (error != null)
					error ();                    
				break;
			case ShopItemPaymentType.SHARING:
				// Both sharing callbacks grant the item and close the sharing UI, so either
				// outcome counts as paid.
				SharingUI.Instance.Show("Share to get this goods!", string.Empty, string.Empty, string.Empty, delegate
                {
                    item.AddCount ();
                    if (onBuySuccess != null)onBuySuccess (item);
                    if (success != null)success (item);
                    SharingUI.Instance.Close ();
                }, delegate
                {
                    item.AddCount ();
                    if (onBuySuccess != null) onBuySuccess (item);
                    if (success != null) success (item);
                    SharingUI.Instance.Close ();                    
                }
                );
				break;
			case ShopItemPaymentType.VIDEOADS:
				// Only the callback passed to ShowRewardedVideo grants the item, and the error
				// callback is not used on this path. Payment types with no case here do nothing.
				AdsManager.Instance.ShowRewardedVideo (delegate {
					item.AddCount ();
					if (onBuySuccess != null)
						onBuySuccess (item);
					if (success != null)
						success (item);
				});
				break;
			}
	}



	public void RestorePurchase(string id)
	{
		// The id must match an item, since the lookup result is used directly. The method raises
		// both the static onBuySuccess and the instance RestoreItemComplete.
		ShopItem item = GetItemByInappId(id);                
        item.AddCount();
		if (onBuySuccess != null) onBuySuccess(item);
        if (RestoreItemComplete != null) RestoreItemComplete(item);
	}

	public ShopItem GetItemByInappId(string id)
	{        
        // Matches on the ID of each item's inappIDs; the first match wins, and null comes back if
        // none matches.
        return items.Find(x => x.inappIDs.ID == id);
	}

	public event Action<ShopItem> RestoreItemComplete;


}
