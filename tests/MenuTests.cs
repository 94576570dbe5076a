/*
 * Drives the main menu through a scripted host run and searches the printed trace for panel
 * visibility, the gold left after a shop purchase, the menu state, a saved privacy pref and a
 * final quit. The commands are passed as one ordered list, so each assertion depends on where its
 * call sits in that list.
 */
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Expands into six print commands joined by newlines, one per menu panel. The first assertion
    /// needs mainPanel to print directly before Settings, so the order of these entries matters.
    /// </summary>
    static string Panels()
    {
        return "print Menu/initPanel.GameObject.activeSelf\nprint Menu/mainPanel.GameObject.activeSelf\nprint Menu/Settings.GameObject.activeSelf\n"
            + "print Menu/levelsPanel.GameObject.activeSelf\nprint Menu/exitPanel.GameObject.activeSelf\nprint Menu/socialPanel.GameObject.activeSelf";
    }

    [Fact]
    public void MainMenuShowsOnePanelPerStateAndQuits()
    {
        string o = HostRun.RunFile("menu.txt",
            "frames 1", "call Menu.MainMenu.BackButton", Panels(),
            "call Menu.MainMenu.ShopButton_OnClick", "frames 1", "click \"ShopUI(Clone)/Items/ShopItemButton(Clone)/Buy\"",
            "print \"ShopUI(Clone)/Gold.Text.text\"",
            "call Menu.MainMenu.BackButton", "print Menu/exitPanel.GameObject.activeSelf",
            "call Menu.MainMenu.BackButton", "call Menu.MainMenu.OpenPrivacyPolicyButton_OnClick", "call Menu.MainMenu.BackButton",
            "print Menu.MainMenu.state", "prefs", "call Menu.MainMenu.ExitButton", "print Menu.MainMenu.state");
        Assert.Contains("Menu/mainPanel.GameObject.activeSelf = True\nMenu/Settings.GameObject.activeSelf = False", o);
        Assert.Contains("Menu/initPanel.GameObject.activeSelf = False", o);
        Assert.Contains("Menu/socialPanel.GameObject.activeSelf = False", o);
        Assert.Contains("Menu/exitPanel.GameObject.activeSelf = True", o);
        Assert.Contains("Menu.MainMenu.state = Settings", o);
        Assert.Contains("prefs: AcceptPrivacyPolicy = 1", o);
        Assert.Contains("ShopUI(Clone)/Gold.Text.text = 100", o);
        Assert.DoesNotContain("exception", o);
        Assert.EndsWith("quit\n", o);
    }
}
