using Xunit;

public class PresentationTests
{
    [Fact]
    public void CutscenePlaysItsItemsInTimeRestoresTheGameAndSkips()
    {
        string o = HostRun.Run("include examples/f1-cutscene-walk.txt");
        Assert.Contains("Walker.GameObject.activeSelf = False", o);
        Assert.Contains("Cop.NavMeshAgent.destination = (4, 0, 6)", o);
        Assert.Contains("CutsceneUI(Clone)/Text.Text.text = The city \nGame.Canvas.enabled = False", o);
        Assert.Contains("Cop/Gun.RangedWeapon.shooting = True", o);
        Assert.Contains("CurrentCutscene = null\nPlayer.Transform.position = (2, 0, -3)\nHUD/Joystick.GameObject.activeSelf = True\n"
            + "Walker.GameObject.activeSelf = True\nCop/Gun.RangedWeapon.shooting = False\nGame.Canvas.enabled = True", o);
        Assert.Contains("ads: interstitial shown", o);
        Assert.Contains("CurrentCutscene = null\nPlayer.Transform.position = (2, 0, -3)\nHUD/Joystick.GameObject.activeSelf = True\n"
            + "Cutscenes.CutsceneController.CurrentCutscene = null", o);
    }
}
