/*
 * Runs whole example scripts through HostRun.RunFile and checks progress features by the text they
 * print. The features are money, energy, inventory persistence, second chance, hero selection,
 * leaderboard, sharing and ads. Two tests also pass extra command lines to RunFile. Most
 * assertions match printed fragments, but the leaderboard test parses rows with regular
 * expressions so that it does not depend on an exact rank.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void MoneyPickupsPayTheHeroOnlyAndWalletsBuyAmmo()
    {
        string o = HostRun.RunFile("money.txt");
        Assert.Contains("Shop/Balance.Text.text = 1000\nMoney3 [active]", o);
        Assert.Contains("_moneyText.Text.text = 100\n", o);
        Assert.Contains("_moneyText.Text.text = 350\n", o);
        Assert.Contains("Hud/Offer.GameObject.activeSelf = False", o);
        // The saved gold total is checked through the prefs log line, not a UI label.
        Assert.Contains("prefs: PlayerGold = 1350", o);
        Assert.Contains("Shop/Balance.Text.text = 50\nPatronsText.patronsCount = 300", o);
    }

    [Fact]
    public void EnergyRefillsOneUnitPerPeriodAndStaysInRange()
    {
        // ChangeEnergy -100 takes far more than Energy2 holds, so the expected count of 0 checks
        // the lower bound.
        string o = HostRun.RunFile("energy.txt", "call Energy2.Energy.ChangeEnergy -100", "print Energy2.Energy.count");
        // The first counter's label shows a full 30 / 30, yet its count prints 18; both values are
        // checked as printed.
        Assert.Contains("Energy/label.Text.text = 30 / 30\nEnergy.Energy.count = 18", o);
        Assert.Contains("Energy2/label.Text.text = 20 / 30\nresult: 9", o);
        Assert.EndsWith("Energy2.Energy.count = 0\n", o);
    }

    [Fact]
    public void WeaponsAmmoAndQuestItemsSurviveARestart()
    {
        string o = HostRun.RunFile("inventory.txt");
        Assert.Contains("Hud/Ammo.Text.text = 12/12\nHud/HideWeapon.GameObject.activeSelf = True", o);
        // The whole JSON string is compared, so key order and the string keys for the weapon ids
        // must match exactly.
        Assert.Contains("prefs: CharInventoryBullets = {\"0\":0,\"2\":28,\"4\":8}", o);
        Assert.Contains("sprite = Coin\nHud/QuestItems/QuestItem(Clone)/Count.Text.text = 3", o);
        Assert.Contains("sprite = Key\nHud/QuestItems/QuestItem(Clone)/Count.Text.text = 5", o);
        // After the scene reload, the values read back match those saved before it: 28 bullets, 2
        // aid kits and 8 bullets.
        Assert.Contains("load scene: Level1\nresult: 28\nresult: True\nPlayer.CharInventory.AidKit = 2\nresult: 8\nresult: 0", o);
        Assert.Contains("prefs: CharInventoryBullets = {\"0\":0,\"2\":28,\"4\":0}", o);
        Assert.Contains("children: AllWeapons\nresult: 110000\n", o);
        // The larger counts show the refilled stock stored under the same keys, with two new keys
        // appended at the end.
        Assert.Contains("{\"0\":0,\"2\":100028,\"4\":100000,\"5\":110000,\"3\":100000}", o);
    }

    [Fact]
    public void SecondChanceRevivesWithBonusesOrEndsTheLevel()
    {
        string o = HostRun.RunFile("second-chance.txt");
        // Three identical lines show that timeScale stays at 0.5 across consecutive prints.
        Assert.Contains("Time.timeScale = 0.5\nTime.timeScale = 0.5\nTime.timeScale = 0.5\n", o);
        Assert.Contains("SecondChanceDeathWindow(Clone)/TimeLost.Text.text = 04:130", o);
        Assert.Contains("currentHealth = 100\nTapContinueWindow(Clone)/Aid/Count.Text.text = 2\nTapContinueWindow(Clone)/Energy/Count.Text.text = 1", o);
        Assert.Contains("Player.CharInventory.AidKit = 2\nTime.timeScale = 1", o);
        Assert.EndsWith("endPanel.GameObject.activeSelf = False\nMenu/endPanel.GameObject.activeSelf = True\n", o);
    }

    [Fact]
    public void WithoutTheSecondChanceDeathEndsTheLevel()
    {
        // Disables the second-chance controller, then deals damage well above full health, so
        // death has to go straight to the end panel.
        string o = HostRun.RunFile("second-chance-scene.txt", "set Hud/SecondChance.Second\u0421hanceDeathController.enable false",
            "wait 1", "call Player.CharLife.TakeDamage 200", "wait 5", "print Menu/endPanel.GameObject.activeSelf");
        // No rewarded video may be shown on this path.
        Assert.DoesNotContain("ads: rewarded video shown", o);
        Assert.EndsWith("Menu/endPanel.GameObject.activeSelf = True\n", o);
    }

    [Fact]
    public void ChosenHeroReplacesThePlayerInPlace()
    {
        string o = HostRun.RunFile("hero-select.txt");
        Assert.Contains("prefs: selectedCharacterID = 0\nHud/Avatar/Face.Image.overrideSprite = HeroFace\nHud/Avatar/Name.Text.text = Mike", o);
        Assert.Contains("MainCharacterHeroine(Clone).Transform.position = (3, 0, 2)\nHud/Avatar/Face.Image.overrideSprite = HeroineFace\nHud/Avatar/Name.Text.text = Anna\nresult: 1", o);
        Assert.Contains("MainCharacterRobot(Clone).Transform.position = (0, 0, 0)\nHud/Avatar/Name.Text.text = Robo\nMainCharacterRobot(Clone)", o);
        Assert.Contains("prefs: selectedCharacterID = 5", o);
        Assert.EndsWith("CarSedan(Clone).Transform.position = (6, 0, 4)\nCarSedan(Clone)/Seats.CarSeatsSystem.HumanDriver = MainCharacterCar(Clone)\n"
            + "result: 0\nMainCharacterHero(Clone).Transform.position = (5.6, 0.4, 4.2)\nresult: null\nresult: [MainCharacterHero(Clone)]\n", o);
        Assert.DoesNotContain("host error", o);
    }

    [Fact]
    public void LeaderboardRanksThePlayerAmongRivals()
    {
        string o = HostRun.RunFile("leaderboard.txt");
        // Collects every coloured Nick label as "rank.name"; for example, a label ending in
        // ">3.Hero<" yields "3.Hero".
        string[] nicks = Regex.Matches(o, @"Nick\.Text\.text = <color=""#\w+"">(\d+)\.(\w+)<").Select(m => m.Groups[1].Value + "." + m.Groups[2].Value).ToArray();
        // Five names are expected: the first board's top row, three rows around the player, and
        // the top row of a later listing.
        Assert.Equal(5, nicks.Length);
        Assert.StartsWith("1.", nicks[0]);
        // The player's row is at index 2. Its rank is read from the label, so the test holds for
        // whatever rank the rivals give.
        int rank = int.Parse(nicks[2].Split('.')[0]);
        Assert.Equal(rank + "." + "Hero", nicks[2]);
        // The neighbours must be exactly one rank above and one rank below the player.
        Assert.StartsWith(rank - 1 + ".", nicks[1]);
        Assert.StartsWith(rank + 1 + ".", nicks[3]);
        Assert.StartsWith("1.", nicks[4]);
        Assert.Contains("Levels.Text.text = <color=\"#00FF00\">1</color>\nMultiplayerPanel(Clone)/Table/LineLeaderBoard(Clone)/Score.Text.text = <color=\"#00FF00\">5000<", o);
        // The first printed children line of a table must list nine leaderboard rows.
        Assert.Equal(9, Regex.Matches(o.Split('\n').First(l => l.StartsWith("  children: LineLeaderBoard")), "LineLeaderBoard").Count);
        // Exactly two outputs list nine cloned rows and nothing else.
        Assert.Equal(2, Regex.Matches(o, "children: (LineLeaderBoard\\(Clone\\)(, )?){9}\n").Count);
        Assert.DoesNotContain("exception", o);
        // The $ anchors the check to the end of the output, where a name made of two capitalised
        // words is followed by the cleared Instance.
        Assert.Matches("Demo.DemoMultiplayer.username = [A-Z][a-z]+[A-Z][a-z]+\nMultiplayerPanel.Instance = null\n$", o);
    }

    [Fact]
    public void SharingPostsToFacebookAndTweetsAfterPinSignIn()
    {
        string o = HostRun.RunFile("sharing.txt");
        Assert.Contains("facebook: share https://play.google.com/store/apps/details?id=com.company.cityhero My score in this game 5000", o);
        // A tweet before sign-in is refused, and the login label still invites a touch.
        Assert.Contains("FB/Done.Image.enabled = True\nSharingUI(Clone)/Panel/Login/Label.Text.text = Touch to login\ntwitter: tweet refused (not signed in)", o);
        Assert.Contains("open url: https://api.twitter.com/oauth/authorize?oauth_token=request-token-1", o);
        // After the PIN sign-in, the label shows the account name and the tweet goes out.
        Assert.Contains("Login/Label.Text.text = twitter_user_1\ntwitter: tweet My score in this game 5000", o);
        Assert.Contains("STATE = MAIN\nSharingUI(Clone)/Panel/Main/Twitter/Done.Image.enabled = True\nresult: access-token-1", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void AdsFollowTheControlNumberAndCrossPromoPosts()
    {
        string o = HostRun.RunFile("ads.txt");
        Assert.Contains("jinke = 1\nAdsManager.isInvincible = False\nHud/NoAdsOffer.GameObject.activeSelf = True", o);
        Assert.DoesNotContain("interstitial shown", o);
        Assert.Contains("ads: rewarded video shown", o);
        // Only the cross-analytics event numbered 1 is expected; the check below forbids event 2.
        Assert.Contains("ExpirencePoints = 1\nAudioListener.volume = 1\nads: banner shown\nwww: http://analytics.example/appusers/?method=cross.analytics event=1&company_id=7", o);
        Assert.Contains("Outline.effectColor = (1, 1, 1, 1)\nanalytics: cross_promo_click_icon {app: City Cars}\nopen url: https://play.google.com/store/apps/details?id=com.company.citycars", o);
        Assert.DoesNotContain("event=2", o);
    }
}
