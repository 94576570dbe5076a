/*
 * Checks menu flows: registration, level choice, the in-level menu, settings and language, the
 * comic and reminders. Most tests run one example script. Others build the script inline from set,
 * call, new and frames lines. Some tests run twice, and each run starts from fresh static state,
 * so the second run sees only what its own lines set up, such as a saved pref.
 */
using Xunit;

public class MenuJobsTests
{
    [Fact]
    public void RegisterByEmailAndFacebook()
    {
        string o = HostRun.Run("include examples/register.txt");
        // An invalid address is written into the field, and the user stays unregistered.
        Assert.Contains("Menu/Email/Field.InputField.text = Invalid e-mail...\nAppUsers.IsRegistered = False", o);
        Assert.Contains("Menu.MainMenu.state = Menu\nAppUsers.IsRegistered = True", o);
        Assert.Contains("facebook: login\nfacebook: share ", o);
        // A Facebook login is saved as a user id with the fb: prefix.
        Assert.Contains("prefs: AppUsers_UserId = fb:fb-user-1", o);
    }

    [Fact]
    public void ChooseAndLoadLevel()
    {
        string o = HostRun.Run("include examples/levels.txt");
        Assert.Contains("level2.LevelButton.unlocked = True", o);
        // Level 3 stays locked, shows the Lock sprite and is never loaded.
        Assert.Contains("level3.LevelButton.unlocked = False", o);
        Assert.Contains("level3.Image.sprite = Lock", o);
        Assert.DoesNotContain("load scene: Level3", o);
        // Loading Level2 sets CurrentLevel to 1, one below the number in the scene name.
        Assert.EndsWith("load scene: Level2\nLevelsManager.CurrentLevel = 1\n", o);
    }

    [Fact]
    public void LegacyButtonAndNamedLoadKeepTheLevelNumber()
    {
        string o = HostRun.Run("include examples/legacy-levels.txt");
        Assert.Contains("level2.Level.unlocked = False\nload scene: Level1\nload scene: Level3\nresult: 3", o);
        // Loading by name follows the same rule: Level3 gives CurrentLevel 2. Equal also means
        // nothing else is printed.
        o = HostRun.Run("call LevelsManager.LoadLevel Level3", "print LevelsManager.CurrentLevel");
        Assert.Equal("load scene: Level3\nLevelsManager.CurrentLevel = 2\n", o);
    }

    [Fact]
    public void InLevelMenuPausesReplaysAndEnds()
    {
        string o = HostRun.Run("include examples/game-menu.txt");
        Assert.Contains("Game/LeaderBoardButton(Clone) [active]", o);
        // Going back from the pause logs the click, sets state Normal and restores timeScale 1.
        Assert.Contains("Time.timeScale = 0\nanalytics: click_button {button: onBack}\nGame.GameMenu.state = Normal\nTime.timeScale = 1", o);
        Assert.Contains("Game.GameMenu.state = ReplayRequest", o);
        Assert.Contains("Game.GameMenu.state = ReplayDone", o);
        // The end panel shows 100 gold, 50 XP, a win label and the Next button.
        Assert.Contains("Game/endPanel.GameObject.activeSelf = False\nGame.GameMenu.state = Complete\n"
            + "Game/endPanel/GoldRow/Gold.Text.text = 100\nGame/endPanel/XPRow/XP.Text.text = 50\n"
            + "Game/endPanel/finalLabel.Text.text = You won!\nGame/endPanel/Next.GameObject.activeSelf = True", o);
        // The rewards, the death count and the level status are saved together.
        Assert.Contains("prefs: PlayerGold = 100\nprefs: PlayerXP = 50\nprefs: count_dead_for_game = 2\nprefs: levelStatus1 = true", o);
        Assert.DoesNotContain("exception", o);
        Assert.Contains("gold: 100}\nShopUI(Clone).GameObject.activeSelf = True", o);
        Assert.Contains("onRestart}\nload scene: Level2", o);
        Assert.EndsWith("state = ReplayRequest\nanalytics: click_button {button: onMenu}\nload scene: Menu\n", o);
    }

    [Fact]
    public void SettingsLanguageQualityMusicAndReset()
    {
        string o = HostRun.Run("include examples/settings-walk.txt");
        Assert.Contains("Language set to: Russian", o);
        Assert.Contains("result: 1", o);
        // The Russian texts replace the UI captions before the quality result of 2.
        Assert.Contains("Title.Text.text = Настройки\nMenu/Settings/Quality/Caption.Text.text = Авто\n"
            + "Menu/Settings/Hero/Name.Text.text = Лена\nMenu/Settings/Quality/Caption.Text.text = Хорошо\nresult: 2", o);
        Assert.Contains("[ActionVolume, -80], [NoActionVolume, -39", o);
        Assert.Contains("[ActionVolume, -40", o);
        // Reset writes the quality as 3 and every max stat back to 1, then Level1 loads.
        Assert.EndsWith("prefs: QualitySettings = 3\nprefs: max_healthWhiteMan = 1\nprefs: max_speedWhiteMan = 1\nprefs: max_staminaWhiteMan = 1\n"
            + "prefs: max_strangthWhiteMan = 1\nprefs: selectedCharacterID = 1\nload scene: Level1\n", o);
    }

    [Fact]
    public void LanguageFallsBackToSystemThenEnglish()
    {
        // With an unknown default and Japanese as the system language, the Japanese text is
        // returned.
        string o = HostRun.Run("set AppInfo.Instance.DefaultLanguage Unknown", "set Application.systemLanguage Japanese",
            "call Languages.Init", "call XLocalization.Get Settings");
        Assert.EndsWith("result: 設定\n", o);
        // German as both the default and the system language falls back to the English text.
        o = HostRun.Run("set AppInfo.Instance.DefaultLanguage German", "set Application.systemLanguage German",
            "call Languages.Init", "call XLocalization.Get Settings");
        Assert.EndsWith("result: Settings\n", o);
    }

    [Fact]
    public void ComicShowsSlidesOnceWhileTimeIsFrozen()
    {
        string o = HostRun.Run("include examples/comix.txt");
        Assert.Contains("Time.timeScale = 0\nMMusic.AudioSource.isPlaying = False\nComix/Comic/comixImage.Image.sprite = Slide1\n"
            + "Comix/Comic/comixText.Text.text = The city is in trouble.\nComix/Comic/comixImage.Image.sprite = Slide2", o);
        // The run ends with time and music restored and ComisShown saved as 1.
        Assert.EndsWith("children: none\nTime.timeScale = 1\nMMusic.AudioSource.isPlaying = True\nprefs: ComisShown = 1\n", o);
        // The second run saves ComisShown as 1 first, so loading Level1 resumes time and no comic
        // text is printed.
        o = HostRun.Run("call PlayerPrefs.SetInt ComisShown 1", "call SceneManager.LoadScene Level1", "include examples/comix.txt");
        Assert.Contains("load scene: Level1\nTime.timeScale = 1", o);
        Assert.DoesNotContain("comixText.Text.text =", o);
    }

    [Fact]
    public void RemindersLinksAndBackKey()
    {
        string o = HostRun.Run("include examples/reminders.txt");
        Assert.Contains("notification: City Hero | ", o);
        Assert.Contains(" in 10800s\n", o);
        Assert.Contains("open url: https://www.facebook.com/company.games\nfacebook: event follow_us", o);
        Assert.Contains("AdsManager.Instance.exitAds = True\nExit.GameObject.activeSelf = False", o);
        // The back key ends in the exit call.
        Assert.EndsWith("startapp: back pressed\nandroid: AndroidJavaObject.onExitGame\n", o);
    }

    [Fact]
    public void RemindersWaitTheirDelay()
    {
        // Two scenes each create a Notifications object with a delay of 60 and advance one frame.
        string o = HostRun.Run("new R Notifications", "set R.Notifications.delay 60", "frames 1",
            "call SceneManager.LoadScene Menu", "new R Notifications", "set R.Notifications.delay 60", "frames 1");
        // Split gives one more piece than there are matches, so 4 pieces means 3 notifications.
        Assert.Equal(3, o.Split("notification: ").Length - 1);
        // The last output line is the timeout log.
        Assert.EndsWith("load scene: Menu\nlog: timeout system notification\n", o);
    }
}
