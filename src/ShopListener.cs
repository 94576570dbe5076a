/*
 * Applies the effect of each successful shop purchase. Gold packs add their buyCount of gold, and
 * the week-long removal items switch off banner or interstitial ads; other ids are only logged.
 */
using UnityEngine;

public class ShopListener : MonoBehaviour 
{
	/// <summary>
	/// The subscription follows the enabled state. Removing an absent handler from an event does
	/// nothing, so the second removal in OnDestroy is harmless. Overrides must call base to keep
	/// the subscription.
	/// </summary>
	protected virtual void OnEnable()	            => Shop.onBuySuccess += OnBuySuccess;
	protected virtual void OnDisable() 	            => Shop.onBuySuccess -= OnBuySuccess;	
	protected virtual void OnDestroy()	            => Shop.onBuySuccess -= OnBuySuccess;

	protected virtual void OnBuySuccess(ShopItem item)
	{
		switch (item.id)
		{
		case "Gold1":
			AchievementsManager.AddGold(item.buyCount);
			break;
		case "Gold2":
			AchievementsManager.AddGold(item.buyCount);
			break;
		case "Gold3":
			AchievementsManager.AddGold(item.buyCount);
			break;
		case "Gold4":
			AchievementsManager.AddGold(item.buyCount);
			break;
		case "Gold5":
			AchievementsManager.AddGold(item.buyCount);
			break;
		case "RemoveBannerAdsWeek":
			AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Week);
			break;
		case "RemoveInterstitialAdsWeek":
			AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Week);
			break;
		}

		print(string.Format("[ShopListener] Was bought {0} {1}. Current count of {1} - {2} / {3}",
		                         item.buyCount, item.name, item.CurrentCount, item.maxCount));
	}
}
