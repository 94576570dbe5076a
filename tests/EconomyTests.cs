/*
 * Runs the economy example scripts and checks the trace: XP and levels, profile, skills, shop, aid
 * kits, gun shop, casino and cards. The local Run goes through HostRun.RunFile, so each name is a
 * file under examples/ and any extra lines run after it. It then strips the channel SDK's "ycool:
 * " log lines, so assertions see only game output such as the "ads:", "prefs:" and "analytics:"
 * lines. Amounts are often checked as before-and-after pairs on neighbouring lines.
 */
using System.Text.RegularExpressions;
using Xunit;

public class EconomyTests
{
    /// <summary>Runs an example; the channel SDK's own log lines are left out.</summary>
    static string Run(string file, params string[] more)
    {
        // The pattern also removes the newline, so the lines on either side of a removed one meet
        // as consecutive lines for the Contains checks.
        return Regex.Replace(HostRun.RunFile(file, more), "ycool: .*\n", "");
    }

    [Fact]
    public void XpRaisesLevelsAndAnAchievementRewardIsClaimedOnce()
    {
        string o = Run("xp.txt");
        // The level 2 notice follows directly after CurrentLvl 1 and ExpirencePoints 2 print.
        Assert.Contains("CurrentLvl = 1\nHero.CharParameters_Kostil.ExpirencePoints = 2\nUINotification(Clone)/Panel/Message.Text.text = Level Up!\nYour level now is 2", o);
        // Once level 4 is reached, XPToNextLevel reads 5000.
        Assert.Contains("CurrentLvl = 4\nAchievementsManager.XPToNextLevel = 5000", o);
        Assert.Contains("Message.Text.text = Achievement obtained\nHero of the city\nAchievementUI(Clone)/Profile/List/AchievementPanel(Clone)/Reward/Text.Text.text = +300", o);
        // The first claim sets gold to 300. The host then reports the Reward object inactive, and
        // gold is still 300, so a second claim pays nothing.
        Assert.Contains("CurrentGold = 300\nhost: AchievementUI(Clone)/Profile/List/AchievementPanel(Clone)/Reward is not active\nAchievementsManager.CurrentGold = 300", o);
        Assert.Contains("log: Achievement with given id not found.", o);
        // The saved XP of 4400 fits level 4, whose XPToNextLevel is 5000.
        Assert.Contains("prefs: PlayerXP = 4400\nprefs: expirencePointsWhiteMan = 8", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void ProfileShowsLevelGoldXpBandAndRowsAndSavesTheName()
    {
        string o = Run("profile.txt");
        // The profile shows level 2, 250 gold and a half-filled XP bar (0.5).
        Assert.Contains("Level.Text.text = 2\nAchievementUI(Clone)/Profile/Gold.Text.text = 250\nAchievementUI(Clone)/Profile/XPBar.Image.fillAmount = 0.5", o);
        Assert.Contains("children: AchievementPanel(Clone), AchievementPanel(Clone)", o);
        Assert.Contains("Description.Text.text = Finish 100% of the story", o);
        // Opening the profile pauses the game (timeScale 0), and closing it restores 1.
        Assert.Contains("Time.timeScale = 0\nAchievementUI(Clone)/Profile.GameObject.activeSelf = False\nTime.timeScale = 1", o);
        Assert.Contains("prefs: PlayerName = Alice", o);
    }

    [Fact]
    public void SkillPointsRaiseStatsAndSavedStatsLoadThroughTheirCurves()
    {
        // The extra lines save max_speedWhiteMan 3 and max_staminaWhiteMan 2, build Hero2 with the
        // listed components, and print the two values those saved stats load into.
        string o = Run("skills.txt", "call PlayerPrefs.SetFloat max_speedWhiteMan 3", "call PlayerPrefs.SetFloat max_staminaWhiteMan 2",
            "new Hero2 Animator GTAThirdPersonCharacter CharLife CharParameters_Kostil",
            "print Hero2.GTAThirdPersonCharacter.m_AnimSpeedMultiplier", "print Hero2.GTAThirdPersonCharacter.staminaMaxParam");
        // Spending the last point shows health 11 and max health 110; the anim speed multiplier
        // then reads 1.224.
        Assert.Contains("Points.Text.text = 0\nSkills/Health.Text.text = 11\nHero.CharLife.MaxHealth = 110\nHero.GTAThirdPersonCharacter.m_AnimSpeedMultiplier = 1.224", o);
        // With no points left, a dialog offers a video for one.
        Assert.Contains("No skill points left\nDialogWindowExpPoint(Clone)/Question.Text.text = Watch a video for a skill point?", o);
        Assert.Contains("ads: rewarded video shown", o);
        Assert.Contains("Points.Text.text = 1\nSkills/Points.Text.text = 2\nSkills/Health.Text.text = 10", o);
        // Gold reads 64 on both sides of the 336-gold offer, and "Not enough gold" follows, so a
        // short balance buys nothing.
        Assert.Contains("Buy skill points for 336 gold?\nAchievementsManager.CurrentGold = 64\nresult: True\nAchievementsManager.CurrentGold = 64\nUINotification(Clone)/Panel/Message.Text.text = Not enough gold", o);
        Assert.Contains("Points.Text.text = 3\nSkills/Health.Text.text = 10\nHero.GTAThirdPersonCharacter.staminaMaxParam = 1\nAchievementsManager.CurrentGold = 64", o);
        // The plus button hides while the limit timer runs, and it shows again after the timer
        // reads 00 : 05.
        Assert.Contains("ButtonPlus.GameObject.activeSelf = False\nSkills/Limit/TextTime.Text.text = 00 : 05\nSkills/Limit/ButtonPlus.GameObject.activeSelf = True", o);
        Assert.Contains("Reach level 5 first", o);
        // Hero2 loads the saved 3 and 2 as an anim speed multiplier of 2 and a staminaMaxParam of
        // 2, so saved stats are not used raw.
        Assert.EndsWith("m_AnimSpeedMultiplier = 2\nHero2.GTAThirdPersonCharacter.staminaMaxParam = 2\n", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void ShopListsItemsAndPaysByVideoShareAndGoldUpToTheMaxCount()
    {
        string o = Run("shop.txt");
        // Exactly five item buttons are listed.
        Assert.Contains("children: ShopItemButton(Clone), ShopItemButton(Clone), ShopItemButton(Clone), ShopItemButton(Clone), ShopItemButton(Clone)\n", o);
        Assert.Contains("Gold.Text.text = 100\nUINotification(Clone)/Panel/Message.Text.text = The item was bought\n100金币", o);
        Assert.Contains("facebook: share", o);
        // At 600 gold the item's Buy button is hidden.
        Assert.Contains("Gold.Text.text = 600\nShopUI(Clone)/Items/ShopItemButton(Clone)/Buy.GameObject.activeSelf = False\nShopUI(Clone)/Gold.Text.text = 600\n", o);
        Assert.Contains("Gold.Text.text = 601\nShopUI(Clone)/Items/ShopItemButton(Clone)/Buy.GameObject.activeSelf = False", o);
        // The saved per-item counts are written in this order.
        Assert.Contains("prefs: ShopItemCount_RemoveBannerAdsWeek = 1\nprefs: ShopItemCount_share_gold = 500\nprefs: ShopItemCount_video_gold = 100", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void AidKitsAndDrinksAreBoughtAndUsed()
    {
        string o = Run("aid.txt");
        // A gold purchase gives the kit, disables its button and shows its check mark.
        Assert.Contains("You got a medical aid\nStore/AidGold.Button.interactable = False\nStore/AidGold/check.GameObject.activeSelf = True", o);
        // A further gold purchase fails with 50 gold left.
        Assert.Contains("Not enough gold\nAchievementsManager.CurrentGold = 50", o);
        // The kit takes health from 60 to 100, and the drink sets staminaParam to 1. Both counts
        // then drop from 1 to 0.
        Assert.Contains("Aid/Count.Text.text = 1\nHUD/Drink/Count.Text.text = 1\nHero.CharLife.CurrentHealth = 60\nHero.CharLife.CurrentHealth = 100\n"
            + "Hero.GTAThirdPersonCharacter.staminaParam = 1\nHUD/Aid/Count.Text.text = 0\nHUD/Drink/Count.Text.text = 0", o);
        // The rewarded video adds a kit, bringing the count to 2.
        Assert.Contains("RV_Get_Med_Aid}\nanalytics: show_rewarded_video\nHUD/Aid/Count.Text.text = 2", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void GunShopOpensOnEntrySellsAndClosesOnExit()
    {
        string o = Run("gunshop.txt");
        // Entering the shop logs level 0 and 1050 gold, opens the panel and pauses time.
        Assert.Contains("analytics: open_gunshop {level: 0, gold: 1050}\nGunShopUI/Panel.GameObject.activeSelf = True\nTime.timeScale = 0", o);
        // After the ammo purchase gold is 350; buying armor sets Armor to 100 and takes gold from
        // 350 to 50.
        Assert.Contains("Ammo.Text.text = 20\nAchievementsManager.CurrentGold = 350\nAchievementsManager.CurrentGold = 350\nHero.CharInventory.Armor = 100\nAchievementsManager.CurrentGold = 50", o);
        Assert.Contains("activeSelf = True\nGunShopUI/Panel.GameObject.activeSelf = False\nTime.timeScale = 1", o);
        // Bullets are saved per weapon id as JSON, so weapon 2 holds 20.
        Assert.Contains("prefs: CharInventoryBullets = {\"0\":0,\"2\":20}\nprefs: CharInventoryWeapon = [0,2]", o);
        Assert.EndsWith("GunShop2UI/Panel.GameObject.activeSelf = True\nTime.timeScale = 0\n", o);
    }

    [Fact]
    public void CasinoTakesTheBetPaysWinsAndLeavingFailsTheQuestOnce()
    {
        // After the walk, the extra lines move Hero to the origin and then 10 units away. They
        // then accept the dialog and close the casino through its button.
        string o = Run("casino-walk.txt", "set Hero.Transform.position (0,0,0)", "frames 2", "set Hero.Transform.position (10,0,0)", "frames 2",
            "click \"DialogWindow(Clone)/Accept\"", "frames 1", "call Casino/Panel.CasinoUI.CloseButton_OnClick");
        // A bet of 125 leaves 375 of the earlier 500.
        Assert.Contains("rateText.Text.text = 125\nanalytics: casino_lost_money {money: 125}\nanalytics: casino_start_spin {gold: 375}\nAchievementsManager.CurrentGold = 375", o);
        // The win of 250 takes gold from 375 to 625.
        Assert.Contains("wonText.Text.text = 250\nAchievementsManager.CurrentGold = 625\nUINotification(Clone)/Panel/Message.Text.text = You win money: 250", o);
        // The rewarded video adds 250, taking 625 to 875.
        Assert.Contains("analytics: casino_rewarded_video\nAchievementsManager.CurrentGold = 875", o);
        Assert.Contains("analytics: quest_failed {quest: quest_1_none}\nTime.timeScale = 1\nQuests.GTAQuestSystem.CurrentQuest = null", o);
        // Single requires exactly one quest_failed, even though the close button is pressed after
        // the dialog has already been accepted.
        Assert.Single(Regex.Matches(o, "quest_failed"));
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void CardsShowTheirSavedStatesAndOpenInOrder()
    {
        string o = Run("cards.txt");
        Assert.Contains("Slider/Text.Text.text = Open\nCollectionUI(Clone)/Main/Items/CollectionItemButton(Clone).Image.sprite = card_closed\n"
            + "CollectionUI(Clone)/Main/Items/CollectionItemButton(Clone).Image.sprite = card_taxi", o);
        // With 2 of 5 fragments found, the alert reports 3 left.
        Assert.Contains("Slider/Text.Text.text = 2/5\nAlertWindow(Clone)/Text.Text.text = Fragments left to find: 3", o);
        Assert.Contains("Slider.GameObject.activeSelf = False\nAlertWindow(Clone)/Text.Text.text = Find all the fragments of this card", o);
        // A card cannot be opened before the cards ahead of it.
        Assert.Contains("Open the cards before this one first", o);
        // Each card's state is saved under its own key.
        Assert.Contains("prefs: CollectionItemState_card1 = 3\nprefs: CollectionItemState_card2 = 1\nprefs: CollectionItemState_card3 = 2", o);
    }
}
