/*
 * Runs each mission example through the host and checks fragments of its printed trace: child
 * listings, component fields, saved prefs and analytics events. Most tests call Walk with only the
 * example name. One test includes a bare scene and appends its own commands after it. Many
 * assertions match several newline-joined lines at once, so the order in which the host prints
 * them is checked as well as their values.
 */
using Xunit;

public class MissionTests
{
    /// <summary>Runs an example through an include, so the files it includes are found beside it.</summary>
    static string Walk(string example, params string[] more)
    {
        // The array has one slot more than the extra commands. The include always comes first, and
        // with no extras it is the only line.
        string[] lines = new string[more.Length + 1];
        lines[0] = "include examples/" + example;
        // Places the extra commands after the include, keeping the order they were given in.
        more.CopyTo(lines, 1);
        return HostRun.Run(lines);
    }

    [Fact]
    public void FindItemChainGivesMolotovsThenCompletes()
    {
        string o = Walk("find-item.txt");
        // These two child listings show Box1 and Box2 swapping which of them is inactive during
        // the run.
        Assert.Contains("children: Box1, Box2 (inactive)\n", o);
        Assert.Contains("children: Box1 (inactive), Box2\n", o);
        // The inventory pref is matched as its exact serialized text, so key order and spacing
        // must agree.
        Assert.Contains("prefs: CharInventoryBullets = {\"0\":0,\"6\":15}", o);
        Assert.Contains("Quest completed: Find the molotovs", o);
    }

    [Fact]
    public void BreakAwayChasesThePlayerThenItsCar()
    {
        string o = Walk("break-away.txt");
        Assert.Contains("PoliceCar.RCC_AICarController.target = Player\n", o);
        Assert.Contains("PoliceCar.RCC_AICarController.target = PlayerCar\n", o);
        // The slider value, the current quest and the completion event must appear as three
        // consecutive lines.
        Assert.Contains("Slider.Slider.value = 50.002\nQuests.GTAQuestSystem.CurrentQuest = Quest(Clone)\nanalytics: quest_complete", o);
    }

    [Fact]
    public void FlyByWaypointsInOrderKeepsStamina()
    {
        string o = Walk("fly-waypoints.txt");
        Assert.Contains("staminaParam = 0.2", o);
        // Only P1 to P3 are active when the listing prints, and the listing must be followed
        // directly by the Quest(Clone)/Waypoints line.
        Assert.Contains("children: P0 (inactive), P1, P2, P3, P4 (inactive)\nQuest(Clone)/Waypoints", o);
        Assert.Contains("quest_complete {quest: quest_1_goto_point}", o);
    }

    [Fact]
    public void SpyKeepsInspectorSpeedWarnsAndWinsAtPathEnd()
    {
        string o = Walk("spy.txt");
        Assert.Contains("Spy.AICharacter.CurrentSpeed = 0.5", o);
        Assert.Contains("Spy_BottomMessage.Text.text = You are too close", o);
        Assert.Contains("Timer.Text.text = 00:08", o);
        Assert.Contains("quest_complete", o);
    }

    [Fact]
    public void SpyNoticedAttacksAndFailsThreeSecondsLater()
    {
        // Moves the player to a fixed spot and advances one frame before reading the message,
        // timer and attack target. The waits of 2.9 and then 0.2 seconds place the expected
        // quest_failed event between the CurrentQuest print and the final print of Spy.
        string o = Walk("spy-scene.txt", "set Player.Transform.position (0,0,19)", "frames 1",
            "print CanvasTextMessage(Clone)/Spy_BottomMessage.Text.text", "print CanvasTextMessage(Clone)/Timer.GameObject.activeSelf",
            "print Spy.AICharacter.AttackTarget", "wait 2.9", "print Quests.GTAQuestSystem.CurrentQuest", "wait 0.2", "print Spy");
        // Once the quest has failed, the last print is expected to produce a host error instead of
        // a value.
        Assert.Contains("text = You were seen\nCanvasTextMessage(Clone)/Timer.GameObject.activeSelf = False\nSpy.AICharacter.AttackTarget = Player\n"
            + "Quests.GTAQuestSystem.CurrentQuest = Quest(Clone)\nanalytics: quest_failed {quest: quest_1_none}\nhost error (line 10)", o);
    }

    [Fact]
    public void TrackDownShowsTrailFromStartMarkAndCompletesAtItsEnd()
    {
        string o = Walk("track-down.txt");
        Assert.Contains("T0.GameObject.activeSelf = False", o);
        // The trail listing expects T0 clones before and after T1 in exactly this order. T0 itself
        // is printed as inactive earlier in the run.
        Assert.Contains("children: T0, T0(Clone), T0(Clone), T0(Clone), T1, T0(Clone)", o);
        Assert.Contains("quest_complete", o);
    }

    [Fact]
    public void SitInCarMarksTheCarThenTheGarage()
    {
        string o = Walk("sit-in-car.txt");
        // externalTarget is expected three times in a row, first Car twice and then Garage.
        Assert.Contains("externalTarget = Car\nCar.IndicateObjOnMap.externalTarget = Car\nCar.IndicateObjOnMap.externalTarget = Garage", o);
        Assert.Contains("CurrentQuest = Quest(Clone)\nanalytics: quest_complete", o);
    }

    [Fact]
    public void TalkTypesStepsLogsSpeakersAndRestoresThePlayer()
    {
        string o = Walk("talk.txt");
        // While the talk runs, the HUD canvas, player physics and inventory are switched off. The
        // later assertion expects all three back on and the camera reparented to CameraRig.
        Assert.Contains("TalkingUI._instance = null\nHUD.Canvas.enabled = False\nPlayer.Rigidbody.isKinematic = True\nPlayer.CharInventory.enabled = False", o);
        // The first text readout holds only H before the full line appears, followed by the reply.
        Assert.Contains("Text.Text.text = H\nTalkingUI(Clone)/Text.Text.text = Hey! Got a minute?\nTalkingUI(Clone)/Text.Text.text = Sure\n", o);
        Assert.Contains("HUD.Canvas.enabled = True\nPlayer.Rigidbody.isKinematic = False\nPlayer.CharInventory.enabled = True\nCameraRig/Main Camera.Transform.parent = CameraRig", o);
        // The dialogue log wraps each speaker and each line in rich-text color tags.
        Assert.Contains("<color=#FFFFFF>Player:</color> <color=#FFFFFF>Sure. What is up?</color>\n<color=#FFFFFF>Ann:</color>", o);
        Assert.Contains("Quest completed: Talk to Bob", o);
    }

    [Fact]
    public void CinemaOfferRestoresCompletesAndWaitsLimitTime()
    {
        string o = Walk("cinema.txt");
        Assert.Contains("questionText.Text.text = Catch a movie?", o);
        // Time scale is already 0 when the offer's click event is logged.
        Assert.Contains("Time.timeScale = 0\nanalytics: click_button {button: RV_offer_Cinima}", o);
        Assert.Contains("staminaParam = 1\nPlayer.CharLife.currentHealth = 100\nTime.timeScale = 1\nQuests.GTAQuestSystem.CurrentQuest = null\nTime.timeScale = 1\n", o);
        Assert.Contains("quest_complete {quest: quest_1_goto_cinema}", o);
        // The trace must end with the stamina and time scale readouts, so nothing may print after
        // them.
        Assert.EndsWith("Player.GTAThirdPersonCharacter.staminaParam = 1\nTime.timeScale = 1\n", o);
    }

    [Fact]
    public void EateryDeclinedRestoresNothingThenAcceptedAfterLimitTime()
    {
        string o = Walk("eatery.txt");
        Assert.Contains("Hungry? Watch a short video", o);
        // After declining, health is still 30 with time resumed, and the open_hotdog event carries
        // those same health and stamina values.
        Assert.Contains("Player.CharLife.currentHealth = 30\nTime.timeScale = 1\n", o);
        Assert.Contains("open_hotdog {health: 30, stamina: 1}", o);
        Assert.Contains("Player.CharLife.currentHealth = 100\nQuests.GTAQuestSystem.CurrentQuest = null", o);
    }

    [Fact]
    public void TutorialRunsListedPointsInOrderThenCompletes()
    {
        string o = Walk("tutorial-quest.txt");
        // The pedestrian limit is read once here at the start and again as the very last output
        // line, with a different value.
        Assert.Contains("children: Look, Gun (inactive), Run (inactive)\nPedestrians.FootPassangersGenerator.limit = -10\n", o);
        Assert.Contains("text = Swipe the screen to look around\nTutorialUI(Clone)/_progressImage.Image.fillAmount = 0\n", o);
        Assert.Contains("sprite = _doneSprite\nTutorialUI(Clone)/_tutorialMessage.Text.text = Tap the weapon button to take a gun\nPlayer.GTAThirdPersonCharacter.canClimbing = True", o);
        // After the weapon step, pistol is available and climbing is on. When the run step begins,
        // both revert.
        Assert.Contains("fillAmount = 0.68\nPlayer.CharInventory.availableWeapons = [noWeapon, pistol]\nTutorialUI(Clone)/_tutorialMessage.Text.text = Run to the marked spot\n"
            + "Player.GTAThirdPersonCharacter.canClimbing = False\nPlayer.CharInventory.availableWeapons = [noWeapon]", o);
        Assert.EndsWith("text = Well done! The city is yours\nanalytics: quest_complete {quest: quest_1_tutroial}\n"
            + "Pedestrians.FootPassangersGenerator.limit = 6\n", o);
    }
}
