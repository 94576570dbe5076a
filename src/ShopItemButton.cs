/*
 * Fills a shop row from a ShopItem and forwards purchases to ShopUI. Setup shows the item as free
 * with no payment icon, while Setup1 picks the icon and label from the item's payment type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
	public Image icon;
	public Text itemName;
	public Text costText;
	public Image payTypeImage;
	public Button buyButton;
	public Text buyText;

	ShopItem item;
	public Sprite gold;
	public Sprite ads;
	public Sprite inapp;
	public Sprite share;

	public void Setup (ShopItem item)
	{
		this.item = item;

		icon.sprite = item.icon;
		itemName.text = XLocalization.Get(item.name);
		// The buy button is hidden once the item has reached its maximum count.
		buyButton.gameObject.SetActive (!item.HasMaxCount);
		payTypeImage.sprite = null;
		costText.text = "免费";
	}

	public void Setup1(ShopItem item)
	{
		this.item = item;
		
		icon.sprite = item.icon;
		itemName.text = XLocalization.Get(item.name);
		buyButton.gameObject.SetActive (!item.HasMaxCount);
		
		// A payment type without a case here leaves the icon and cost text as they were before.
		switch (item.paymentType)
		{
		case ShopItemPaymentType.GOLD: 
			payTypeImage.sprite = gold ;
			costText.text =  item.cost.ToString();
			break;
			
		case ShopItemPaymentType.SHARING: 
			payTypeImage.sprite = share;
			costText.text = XLocalization.Get("Share") ;
			break;
			
		case ShopItemPaymentType.VIDEOADS: 
			payTypeImage.sprite = ads;
			costText.text = XLocalization.Get("Watch ADS");
			break;
		}
	}

	public void BuyItem()
	{
		ShopUI.Instance.BuyItem(item);
		ShowAds();
	}

	void ShowAds()
	{
		// Roughly 40% of purchases are followed by an interstitial ad.
		if (Random.Range(0f, 1f) < 0.4f)
		{
			AdsManager.Instance.ShowInterstitial1("10");
		}
	}
}
