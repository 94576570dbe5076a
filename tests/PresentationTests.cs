/*
 * Runs the presentation examples (cutscenes, short tutorials, hints, dialogs, the MFramework
 * scene, effects, editor tools and data helpers) through the host and checks their traces. Each
 * test includes a single example. Most assertions match runs of consecutive printed lines, so
 * print order is checked along with the values. Three tests also require that no exception text
 * appears anywhere in the output.
 */
using Xunit;

public class PresentationTests
{
    [Fact]
    public void CutscenePlaysItsItemsInTimeRestoresTheGameAndSkips()
    {
        // The example is expected to end a cutscene twice. Both times CurrentCutscene becomes null
        // and the player is put back at the same position. The second restore block prints after
        // Still1 and the interstitial and is shorter than the first.
        string o = HostRun.Run("include examples/cutscene-walk.txt");
        Assert.Contains("Walker.GameObject.activeSelf = False", o);
        Assert.Contains("Cop.NavMeshAgent.destination = (4, 0, 6)", o);
        Assert.Contains("CutsceneUI(Clone)/Text.Text.text = The city \nGame.Canvas.enabled = False", o);
        Assert.Contains("Cop/Gun.RangedWeapon.shooting = True", o);
        Assert.Contains("Turret/Gun.RangedWeapon.WeaponAmmo = 99\nBus.Transform.position = (9.999, 0, 9.978)\nscreenshot: Assets\\Still0.png", o);
        // Ending the cutscene restores the player's position and rotation, re-enables the
        // joystick, the walker and the game canvas, and stops the cop's gun, in this order.
        Assert.Contains("CurrentCutscene = null\nPlayer.Transform.position = (2, 0, -3)\nPlayer.Transform.rotation = (-0, 180, 0)\n"
            + "HUD/Joystick.GameObject.activeSelf = True\nWalker.GameObject.activeSelf = True\nCop/Gun.RangedWeapon.shooting = False\nGame.Canvas.enabled = True", o);
        Assert.Contains("screenshot: Assets\\Still1.png\nads: interstitial shown", o);
        Assert.Contains("CurrentCutscene = null\nPlayer.Transform.position = (2, 0, -3)\nHUD/Joystick.GameObject.activeSelf = True\n"
            + "Cutscenes.CutsceneController.CurrentCutscene = null", o);
    }

    [Fact]
    public void ShortTutorialStepsAdvanceByTheirPressesAndEndWithTimeResumedAndProgressSaved()
    {
        string o = HostRun.Run("include examples/tutorial-walk.txt");
        // Time is paused before the first tutorial message is set.
        Assert.Contains("Time.timeScale = 0\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap the quest button to take a job", o);
        // While the step is shown, the highlighted Quest button gains arrow, tap, next-button and
        // title children plus a second tap.
        Assert.Contains("children: Quest, TutorialArrow(Clone), TutorialTap(Clone), TutorialNextButton(Clone), TutorialTitle(Clone), TutorialTap(Clone)", o);
        Assert.Contains("TutorialTitle(Clone).RectTransform.sizeDelta = (160, 60)", o);
        // When the step ends, the added children are gone, customButtons is empty and time
        // resumes.
        Assert.Contains("children: none\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap anywhere to go on\n"
            + "ShortTutorialUI(Clone).ShortTutorialUI.customButtons = []\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap anywhere to go on\nTime.timeScale = 1", o);
        // The result line is a returned value printed by the host. The Quest button is then
        // switched off and on again before time resumes.
        Assert.Contains("children: Quest\nresult: False\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap here to get into the car\n"
            + "HUD/Universal/Quest.GameObject.activeSelf = False\nHUD/Universal/Quest.GameObject.activeSelf = True\nTime.timeScale = 1", o);
        Assert.Contains("Time.timeScale = 1\nHUD/Move [active]", o);
        // The saved tutorial numbers read 1 for 0 and 2 and 0 for 1, printed in key order.
        Assert.Contains("children: EnterCar\nprefs: TutorialNumber0 = 1\nprefs: TutorialNumber1 = 0\nprefs: TutorialNumber2 = 1", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void TakeGunShootAndRideCarHintsStartFromTheirActivatorsAndEndOnTheirButtons()
    {
        string o = HostRun.Run("include examples/hints.txt");
        // Time goes from 1 to 0 as the take-gun hint opens.
        Assert.Contains("Time.timeScale = 1\nTime.timeScale = 0\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap here to take your gun", o);
        Assert.Contains("children: TakeGun, TutorialArrow(Clone), TutorialTap(Clone)\n"
            + "ShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap here to take your gun\nTime.timeScale = 1\nHUD/Universal [active]", o);
        Assert.Contains("prefs: TutorialNumber3 = 1\nprefs: TutorialNumber4 = 0\nTime.timeScale = 1\nHUD/Fight [active]", o);
        Assert.Contains("children: Hit\nTime.timeScale = 0\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap here to shoot", o);
        Assert.Contains("children: Hit, TutorialArrow(Clone), TutorialTap(Clone)\n"
            + "ShortTutorialUI(Clone)/MessageBox/Message.Text.text = Tap here to shoot\nTime.timeScale = 1\nHUD/Fight [active]", o);
        // The ride-car activator object carries only a Transform and the activator component.
        Assert.Contains("components: Transform, RideCarShortTutorialActivator\n", o);
        Assert.Contains("UIType = inCar\nTime.timeScale = 0\nShortTutorialUI(Clone)/MessageBox/Message.Text.text = Use the pedals to drive", o);
        // By the end, tutorial numbers 2 to 4 all read 1.
        Assert.Contains("prefs: TutorialNumber2 = 1\nprefs: TutorialNumber3 = 1\nprefs: TutorialNumber4 = 1", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void DialogsStackPauseAndCloseOnTheirButtonsAndToastsTakeTheirLayout()
    {
        string o = HostRun.Run("include examples/dialogs.txt");
        // The window opened second sorts one above the first.
        Assert.Contains("Windows/Shop.Canvas.sortingOrder = 5\nWindows/Profile.Canvas.sortingOrder = 6", o);
        Assert.Contains("Time.timeScale = 0\nDialogWindow(Clone)/Question.Text.text = Reset your skill points?", o);
        // An alert opened over a dialog takes the higher sorting order. The results that follow
        // are returned values of successive calls, interleaved with pauses and resumes.
        Assert.Contains("Text.Text.text = No connection\nDialogWindow(Clone).Canvas.sortingOrder = 0\nAlertWindow(Clone).Canvas.sortingOrder = 1\n"
            + "result: False\nresult: True\nTime.timeScale = 1\nresult: DialogWindowExpPoint(Clone)\nTime.timeScale = 0\nTime.timeScale = 1", o);
        Assert.Contains("joinButton.GameObject.activeSelf = False\nVkjoinGroupWindow(Clone)/closeButton.GameObject.activeSelf = True", o);
        // A top pivot and a bottom anchor give the toast panel different heights. Reopening Shop
        // afterwards raises it to sorting order 7.
        Assert.Contains("pivot = (0.5, 1)\nUINotification(Clone)/Panel.RectTransform.sizeDelta = (400, 100)", o);
        Assert.Contains("anchorMin = (0.5, 0)\nUINotification(Clone)/Panel.RectTransform.sizeDelta = (400, 200)\nWindows/Shop.Canvas.sortingOrder = 7", o);
    }

    [Fact]
    public void MFrameworkLaysSpritesOutAgainstTheViewAreaAndItsButtonsFireOnTouch()
    {
        string o = HostRun.Run("include examples/mscene-walk.txt");
        Assert.Contains("Back.Transform.localScale = (17.778, 17.778, 1)\nTitle.Transform.position = (0, 4.3, 0)\n"
            + "Volume.Transform.position = (-8.189, -2.738, 0)\nVolume.MSlider.value = 0.5\nExit/No.Transform.position = (1.5, 0.181, 0)", o);
        Assert.Contains("Coin.SpriteRenderer.sprite = coin2\nCoin.SpriteRenderer.sprite = coin4", o);
        // Exit/No's scale drops to 0.8 and returns to 1 before the Exit panel hides and exitAds is
        // set.
        Assert.Contains("Coin.MAnimatedSprite.playing = False\nLevel1/Star1/Full.SpriteRenderer.enabled = True\nLevel1/Star2/Full.SpriteRenderer.enabled = False\n"
            + "Exit.GameObject.activeSelf = True\nExit/No.Transform.localScale = (0.8, 0.8, 1)\nExit/No.Transform.localScale = (1, 1, 1)\n"
            + "Exit.GameObject.activeSelf = False\nAnalytics.AdsManager.exitAds = True", o);
    }

    [Fact]
    public void EffectsAndUiHelpersFadeScrollStretchAndStopOnlyTheirOwnTween()
    {
        string o = HostRun.Run("include examples/effects.txt");
        // Each expected line is searched for anywhere in the output, so the order of these lines
        // is not checked, unlike in the final assertion.
        foreach (string line in new[] { "error: This script need an Image with a readbale Texture2D to work.", "aspectRatio = 2",
            "Bg.Transform.localScale = (17.778, 17.778, 17.778)", "Arrow.Transform.position = (3, 2.4, 0)", "anchoredPosition = (0, 200)",
            "Tri.MeshRenderer.enabled = True", "Far.MeshRenderer.enabled = False", "Score.TextMesh.color = (1, 1, 1, 0.467)",
            "Ui/Toast/Image.Image.color = (1, 0, 0, 0.75)", "verticalNormalizedPosition = 0.911", "anchoredPosition = (0, 15)",
            "Ui/Tips.Text.text = Buy better guns in the shop", "Ui/Tips.Text.text = Any car in the city can be yours",
            "children: Tips, Credits, Backdrop, Round, Panel, Popup (inactive), List, Palette", "log: (640.0, 360.0, -40.0) / 1280-720" })
            Assert.Contains(line, o);
        // The credits scroll position must print directly after the tips color reaches full alpha.
        Assert.Contains("Ui/Tips.Text.color = (1, 1, 1, 1)\nUi/Credits.ScrollRect.verticalNormalizedPosition = 0.322\n", o);
    }

    [Fact]
    public void EditorToolsRepaintPlaceAndLinkWaypointsRescaleCloneAndShoot()
    {
        string o = HostRun.Run("include examples/editor-tools.txt");
        Assert.Contains("Ui/Dark/Label.Text.color = (1, 0.8, 0, 1)\nUi/Light/Label.Text.color = (1, 1, 1, 1)\nUi/Dark/Wide.Text.color = (1, 1, 1, 1)", o);
        Assert.DoesNotContain("exception", o);
        // The spawn point, car place and waypoint counts are logged in this order.
        Assert.Contains("log: The number of footpassangerSpawnPoints is 1\nlog: The number of carSpawnPlaces is 0\nlog: The number of waypoints is 3", o);
        Assert.Contains("children: footpassangerSpawnPoint(-2.5, 0.5, 0.0)", o);
        // The two traffic waypoints are marked left and right, and each one's list_otm holds the
        // other, as the next assertion checks from the other side.
        Assert.Contains("(-3.4, 0.5, 7.3).CarWayPoint.mark = left\nCity/Waypoints/trafficWayPoint(-3.4, 0.5, 7.3).CarWayPoint.list_otm = [trafficWayPoint(3.4, 0.5, 7.3)]", o);
        Assert.Contains("(3.4, 0.5, 7.3).CarWayPoint.mark = right\nCity/Waypoints/trafficWayPoint(3.4, 0.5, 7.3).CarWayPoint.list_otm = [trafficWayPoint(-3.4, 0.5, 7.3)]", o);
        // After the rescale the car has no other children, and the wheel position, box size and
        // wheel radius are read in turn.
        Assert.Contains("children: none\nCar/Wheel.Transform.localPosition = (2, 0, 3)\nCar.BoxCollider.size = (2, 2, 2)\nCar/Wheel.WheelCollider.radius = 0.6", o);
        Assert.Contains("children: Point, Waypoint\nRoad/Point.CarWayPoint.list_otm = [Waypoint]\nresult: Waypoint\nscreenshot: Screenshot_0.png", o);
        Assert.Contains("useGravity = False\nWalker.Rigidbody.velocity = (0, 0.1, 0)", o);
        // The trace must end with the walker's gravity switched back on.
        Assert.EndsWith("onGraund = NIL\nWalker.Rigidbody.useGravity = True\n", o);
    }

    [Fact]
    public void LocalizationTableAndVisibilityTestDriveTextsAndALoopingStrip()
    {
        string o = HostRun.Run("include examples/data-helpers.txt");
        // The output must start with the localization lookups. An unknown key comes back as the
        // key itself, and the two visibility results follow.
        Assert.StartsWith("result: Any car in the city can be yours\nresult: Любая машина в городе может стать твоей\nresult: no_such_key\n"
            + "result: True\nresult: False\n", o);
        // Town's x goes from 35.222 to 17.222 while Sky is read at 35 in between.
        Assert.Contains("Strip/Town.Transform.position = (35.222, 0, 0)\nStrip/Sky.Transform.position = (35, 0, 0)\n"
            + "Strip/Town.Transform.position = (17.222, 0, 0)\n", o);
        // A missing XML asset logs an error, yet the results that follow still print, so the
        // lookup does not stop the run.
        Assert.Contains("item.level = 4\nitem.cols = 6\nerror: [XmlInfo] Missing asset xml/missing\nresult: 11\nresult: 165\nresult: 82.5\n"
            + "result: 1\nresult: City hero\n", o);
        // The output must end with a dictionary, a plain object and a list, followed by the spots
        // field holding the same names in a different order.
        Assert.EndsWith("result: [[gold, 250], [name, Max]]\nresult: System.Object\nresult: [Spots, Far, Near]\nspots = [Near, Spots, Far]\n", o);
    }
}
