// Stand-in for the YCool channel SDK (YCoolSDK: channel/billing client, channel ads, logging): a plain service
// with no network. Billing answers unpaid, the control number "getJinKeControlNumber" answers 1, the exit
// dialog prints "channel: exit", ads print what they show ("ads: ...") and raise their events at once.
using System;
using System.Globalization;
using UnityEngine;
using YCoolSDK.ChannelAds.Common;
using YCoolSDK.ChannelSDK.Common;

namespace YCoolSDK.ChannelSDK.Common
{
    public class PurchaseResultEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public static class Utils
    {
        /// <summary>The SDK's own log (the device log), printed as "ycool: ...".</summary>
        public static void Log(string message)
        {
            EngineLoop.Log("ycool: " + message);
        }
    }
}

namespace YCoolSDK.ChannelAds.Common
{
    /// <summary>The arguments of the ad events (the SDK hands them to the reward event too).</summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}

namespace YCoolSDK.Channel
{
    /// <summary>The channel's store and services: billing (nothing is ever paid: no purchase event is raised),
    /// the control number, the exit dialog.</summary>
    public class ChannelClient
    {
        public event EventHandler<PurchaseResultEventArgs> OnInitializeFailed;
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseSuccess;
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseFailed;
        public event EventHandler<PurchaseResultEventArgs> OnResumePurchase;

        public void InitStoreClient()
        {
            EngineLoop.Log("channel: init");
        }

        /// <summary>Calls a channel function by name: "getJinKeControlNumber" answers 1, others the default.</summary>
        public T Call<T>(string methodName)
        {
            EngineLoop.Log("channel: call " + methodName);
            if (methodName == "getJinKeControlNumber")
                return (T)Convert.ChangeType(1, typeof(T), CultureInfo.InvariantCulture);
            return default(T);
        }

        /// <summary>Asks the channel's exit dialog; the given callback runs when the user leaves.</summary>
        public void OnExit(Action onExit = null)
        {
            EngineLoop.Log("channel: exit");
            if (onExit != null) onExit();
        }
    }

    /// <summary>One ad placement: "1" a banner, "2" an interstitial, "3" a rewarded video (the SDK's ids).</summary>
    public class ChannelAdsClient
    {
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdRewarded;

        string adId;
        bool loaded;

        string Kind
        {
            get
            {
                switch (adId)
                {
                    case "1": return "banner";
                    case "2": return "interstitial";
                    case "3": return "rewarded video";
                    default: return "ad " + adId;
                }
            }
        }

        /// <summary>Creates and loads the placement; a banner shows as soon as it is loaded.</summary>
        public void CreateChannelAds(string id)
        {
            adId = id;
            LoadChannelAds();
        }

        public void LoadChannelAds()
        {
            if (adId == null) return;
            loaded = true;
            if (adId == "1") EngineLoop.Log("ads: banner shown");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Shows the loaded ad; the user watches it to the end and closes it (a video rewards
        /// first), then the next one is loaded.</summary>
        public void ShowChannelAds()
        {
            if (!loaded)
            {
                EngineLoop.Log("ads: " + Kind + " not loaded");
                return;
            }
            loaded = false;
            EngineLoop.Log("ads: " + Kind + " shown");
            if (adId == "1") { loaded = true; return; }
            if (adId == "3" && OnAdRewarded != null) OnAdRewarded(this, new AdFailedToLoadEventArgs { Message = "rewarded" });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            LoadChannelAds();
        }
    }
}
