/*
 * Runs quest script files through the host and checks rewards, saved progress, analytics events,
 * HUD texts and physics state in the printed trace. Progress prefs are asserted as consecutive
 * runs, so the host's print order for those keys is part of each check. Every test also requires
 * that no exception text appears anywhere in the output.
 */
using Xunit;

public class QuestTests
{
    [Fact]
    public void MainQuestChainPaysOncePerChainAndFailsWhenTheVanIsLost()
    {
        string o = HostRun.RunFile("quest-chain.txt");
        Assert.Contains("HUD/waitButton.GameObject.activeSelf = False", o);
        Assert.Contains("WithBonus(Clone)/Title.Text.text = First day", o);
        Assert.Contains("HUD/doneText.Text.text = The city is watching you.", o);
        Assert.Contains("Street [active] tag=Untagged layer=0 position=(0, 0, 0)\n  components: Transform\n  children: none", o);
        // The reward window shows the same gold and XP that are saved right after it.
        Assert.Contains("MissionCompleteWindow(Clone)/Gold.Text.text = 400\nMissionCompleteWindow(Clone)/Exp.Text.text = 200\n"
            + "prefs: AchProgress_quests = 66\nprefs: CurQuest = 2\nprefs: PlayerGold = 400\nprefs: PlayerXP = 200", o);
        // After the van quest fails, CurQuest and quest progress keep their earlier values, while
        // gold has still changed.
        Assert.Contains("analytics: quest_failed {quest: quest_3_none}\nprefs: AchProgress_quests = 66\nprefs: CurQuest = 2\nprefs: PlayerGold = 500", o);
        Assert.Contains("prefs: CurQuest = 3\nprefs: PlayerGold = 700\nprefs: PlayerLevel = 1\nprefs: PlayerXP = 1100", o);
        Assert.Contains("Quest started: quest_main_03_name\nquest_main_03_opening\nquest_main_03_ending\nQuest completed: quest_main_03_name", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void HoldLeaveAndArmQuestsCompleteOneAfterAnother()
    {
        string o = HostRun.RunFile("areas.txt");
        // The hold counter shows 2 and then an empty text.
        Assert.Contains("Hold(Clone)/Count.TextMesh.text = 2\nHold(Clone)/Count.TextMesh.text = \n", o);
        Assert.Contains("analytics: quest_complete {quest: quest_2_none}", o);
        Assert.Contains("Car.Transform.position = (0, 0, 34.592)\nprefs: AchProgress_quests = 66", o);
        Assert.Contains("prefs: CharInventoryWeapon = [0,2]\nprefs: CurQuest = 3\nprefs: EnergyDrinks = 0\nprefs: PlayerGold = 400", o);
        // The trace must end with two identical counter readouts.
        Assert.EndsWith("Crate.OnTriggerEnterSender._tempCountSender = 1\nCrate.OnTriggerEnterSender._tempCountSender = 1\n", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void StopTheCarCompletesNearThePlayerAndHeroJobsKeepTheRating()
    {
        string o = HostRun.RunFile("stopcar.txt");
        Assert.Contains("RunawayCar(Clone).Rigidbody.velocity = (0, 0, 0)\nQuests.GTAQuestSystem.CurrentQuest = StopCar(Clone)", o);
        Assert.Contains("prefs: CurQuest = 1", o);
        Assert.Contains("HUD/Job.Text.text = Destroy Enemie", o);
        // A negative rating is saved as a pref and turns the rating text red with the bad icon.
        Assert.Contains("prefs: SuperManRating = -6\nHUD/Rating.Text.color = (1, 0, 0, 1)\nHUD/RatingIcon.Image.sprite = badRat", o);
        Assert.Contains("HUD/Rating.Text.text = -3", o);
        // The trace must end with the job HUD hidden and no current job.
        Assert.EndsWith("HUD/Rating.Text.text = -2\nHUD/Job.GameObject.activeSelf = False\nJobs.JobsGenerator.curJob = null\n", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void RaceStartsOnlyForTheStoppedPlayerCarAndTheTimerOrTheFinishEndsIt()
    {
        string o = HostRun.RunFile("race.txt");
        Assert.Contains("Race(Clone)/Timer.Text.text = 00:15", o);
        // The countdown line is followed directly by the player car being made kinematic.
        Assert.Contains("HUD/RaceCount.Text.text = 4\nCar.Rigidbody.isKinematic = True", o);
        Assert.Contains("Race(Clone)/_positionText.Text.text = 2/2\nRace(Clone)/Timer.Text.text = 00:12", o);
        // Losing the race leaves the rival stopped and logs the failed event.
        Assert.Contains("CarRacing, CarStop\n  children: none\nRival.Rigidbody.velocity = (0, 0, 0)\nanalytics: quest_failed {quest: quest_1_racing}", o);
        Assert.Contains("prefs: CurQuest = 1\nprefs: PlayerGold = 300", o);
        // Only the start of the position is matched, so the remaining digits of z may vary.
        Assert.Contains("RivalCar(Clone).Transform.position = (-0, 0, -60", o);
        Assert.Contains("analytics: quest_complete {quest: quest_2_none}", o);
        Assert.Contains("prefs: CurQuest = 2\nprefs: PlayerGold = 400", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void BombExplodesOnTimeOutAndThreeSimonStagesDefuseIt()
    {
        string o = HostRun.RunFile("bomb.txt");
        // The timeout failure is followed directly by the big explosion object.
        Assert.Contains("analytics: quest_failed {quest: quest_1_bomb_demining}\n_prefabBigExplosion(Clone) [active]", o);
        // Pressing Red lights only its SelectImage and records Red as the last button.
        Assert.Contains("Red.SelectImage.enabled = True\nCanvasSimonGame(Clone)/Buttons/Green.SelectImage.enabled = False\n"
            + "CanvasSimonGame(Clone).SimonGame._lastButtons = [Red]", o);
        Assert.Contains("Bomb(Clone).BaseQuest.time = 134.43\nCanvasSimonGame(Clone)/Timer.Text.text = 01:52", o);
        // The third stage's sequence holds three buttons.
        Assert.Contains("_lastButtons = [Yellow, Red, Blue]", o);
        Assert.Contains("prefs: CurQuest = 1", o);
        // The trace must end with the player's physics and control restored.
        Assert.EndsWith("Player.Rigidbody.isKinematic = False\nPlayer.GTAThirdPersonUserControl.enabled = True\n", o);
        Assert.DoesNotContain("exception", o);
    }
}
