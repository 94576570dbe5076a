using UnityEngine;

/** Debugs all the notification possible types */
public class NotificationDebug : MonoBehaviour {
	/// <summary>
	/// Sprite passed to every test notification.
	/// </summary>
	public Sprite icon;

	/// <summary>
	/// Debugs some notification that will show at the top and smaller.
	/// </summary>
	public void TopSmall ()
	{
		// All test calls pass 0.0f for the duration and true for the fourth flag. Only the layout
		// parameter differs between them, so each preset can be compared alone.
		UINotification.ShowNotification (icon, "Test notification", 0.0f, true, null, UINotificationParameters.TopSmall);
	}

	/// <summary>
	/// Debugs one notification showing on top and big.
	/// </summary>
	public void TopBig ()
	{
		UINotification.ShowNotification (icon, "Test notification", 0.0f, true, null, UINotificationParameters.TopBig);
	}

	/// <summary>
	/// Debugs one notification showing in middle and small.
	/// </summary>
	public void MiddleSmall ()
	{
		UINotification.ShowNotification (icon, "Test notification", 0.0f, true, null, UINotificationParameters.MiddleSmall);
	}

	/// <summary>
	/// Debugs one notification showing in middle and big.
	/// </summary>
	public void MiddleBig ()
	{
		UINotification.ShowNotification (icon, "Test notification", 0.0f, true, null, UINotificationParameters.MiddleBig);
	}

	/// <summary>
	/// Debugs one notification showing at the bottom and small.
	/// </summary>
	public void BottomSmall ()
	{
		UINotification.ShowNotification (icon, "Test notification", 0.0f, true, null, UINotificationParameters.BottomSmall);
	}

	/// <summary>
	/// Debugs one notification showing at the bottom and big.
	/// </summary>
	public void BottomBig ()
	{
		UINotification.ShowNotification (icon, "Test notification", 0.0f, true, null, UINotificationParameters.BottomBig);
	}

	/** Opens the shop */
	public void OpenShop ()
	{
		ShopUI.Show();
	}
}
