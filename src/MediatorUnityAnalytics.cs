/*
 * Every public method funnels into Send, which hands an event name and an optional parameter
 * dictionary to Analytics.CustomEvent. The helpers LevelAndGold and HealthAndStamina build the
 * shared two-key payloads, so events that report the same values use identical keys. Event names
 * and keys are fixed lowercase strings, and a renamed one is reported separately from the old
 * name.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// One place for the game's Unity Analytics events: each method sends its custom event with the
/// values it is given.
/// </summary>
public static class MediatorUnityAnalytics
{
    /// <summary>
    /// data stays null for events without parameters, such as offer_rewarded_video. The
    /// AnalyticsResult returned by CustomEvent is discarded, so callers never learn whether the
    /// event was accepted.
    /// </summary>
    private static void Send(string eventName, Dictionary<string, object> data = null)
    {
        Analytics.CustomEvent(eventName, data);
    }

    /// <summary>
    /// Each call builds a new dictionary whose values are strings or boxed ints. For example,
    /// ClickButton("play") sends click_button with button set to "play".
    /// </summary>
    public static void ClickButton(string buttonName) { Send("click_button", new Dictionary<string, object> { { "button", buttonName } }); }
    public static void OfferRewardedVideo() { Send("offer_rewarded_video"); }
    public static void ShowRewardedVideo() { Send("show_rewarded_video"); }
    public static void AchivmentSuccess(string achievementName) { Send("achievement_success", new Dictionary<string, object> { { "achievement", achievementName } }); }
    public static void LevelUp(int level) { Send("level_up", new Dictionary<string, object> { { "level", level } }); }
    /// <summary>
    /// LoadGameScene(3, 250) sends load_game_scene with level 3 and gold 250; OpenCasino and
    /// OpenGunshop send the same two keys.
    /// </summary>
    public static void LoadGameScene(int level, int gold) { Send("load_game_scene", LevelAndGold(level, gold)); }
    public static void OpenCasino(int level, int gold) { Send("open_casino", LevelAndGold(level, gold)); }
    public static void OpenGunshop(int level, int gold) { Send("open_gunshop", LevelAndGold(level, gold)); }
    public static void CasinoStartSpinButton(int gold) { Send("casino_start_spin", new Dictionary<string, object> { { "gold", gold } }); }
    /// <summary>
    /// Won and lost amounts go to separate events, each under the key money.
    /// </summary>
    public static void CasinoWonMoney(int money) { Send("casino_won_money", new Dictionary<string, object> { { "money", money } }); }
    public static void CasinoLostMoney(int money) { Send("casino_lost_money", new Dictionary<string, object> { { "money", money } }); }
    public static void CasinoRewardedVideo() { Send("casino_rewarded_video"); }
    public static void CrossPromoClickIcon(string appName) { Send("cross_promo_click_icon", new Dictionary<string, object> { { "app", appName } }); }
    public static void OpenHotdog(int health, int stamina) { Send("open_hotdog", HealthAndStamina(health, stamina)); }
    public static void OpenIcecream(int health, int stamina) { Send("open_icecream", HealthAndStamina(health, stamina)); }
    public static void PlayerDied(int level, int deaths, int quest)
    {
        // Sends all three counts in one event, under the keys level, deaths and quest.
        Send("player_died", new Dictionary<string, object> { { "level", level }, { "deaths", deaths }, { "quest", quest } });
    }
    public static void QuestAccept(string questId) { Send("quest_accept", new Dictionary<string, object> { { "quest", questId } }); }
    public static void QuestComplete(string questId) { Send("quest_complete", new Dictionary<string, object> { { "quest", questId } }); }
    public static void QuestFailed(string questId) { Send("quest_failed", new Dictionary<string, object> { { "quest", questId } }); }

    /// <summary>
    /// Shared builders keep the key spelling identical across the events that use them.
    /// </summary>
    private static Dictionary<string, object> LevelAndGold(int level, int gold)
    {
        return new Dictionary<string, object> { { "level", level }, { "gold", gold } };
    }

    private static Dictionary<string, object> HealthAndStamina(int health, int stamina)
    {
        return new Dictionary<string, object> { { "health", health }, { "stamina", stamina } };
    }
}
