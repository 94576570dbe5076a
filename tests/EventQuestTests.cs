/*
 * Runs the fire rescue and street event examples through HostRun.RunFile and checks that their
 * trace lines appear in order, including quest analytics and the gold and XP saved to prefs.
 */
using Xunit;

public class EventQuestTests
{
    [Fact]
    public void RescuedPeopleFollowInRangeToTheExitAndFireSpreads()
    {
        string o = HostRun.RunFile("fire.txt");
        // The walker switches from NONE to FOLLOW, which enables the exit collider; the player's
        // health then reads 88.2.
        Assert.Contains("stageNPC = NONE\nNpcWalker(Clone).FollowToPlayerNPC.stageNPC = FOLLOW\nRescue(Clone)/Exit.SphereCollider.enabled = True\n"
            + "Player.CharLife.currentHealth = 88.2", o);
        // Going LOST disables the exit. Following again lists the walker in the helper's npcs.
        Assert.Contains("stageNPC = LOST\nRescue(Clone)/Exit.SphereCollider.enabled = False\nNpcWalker(Clone).FollowToPlayerNPC.stageNPC = FOLLOW\n"
            + "Rescue(Clone)/Exit.FireQuestHelper.npcs = [NpcWalker(Clone)]", o);
        Assert.Contains("(-3, 0, 22)\nNpcWalker(Clone).FollowToPlayerNPC.stageNPC = NONE\nRescue(Clone)/Exit.FireQuestHelper.npcs = [NpcWalker(Clone)]\n"
            + "analytics: quest_complete {quest: quest_1_save_from_fire}", o);
        // The spread fire appears as a child named Flames(Clone)(Clone), and a thug's health drops
        // to 97.2.
        Assert.Contains("children: Flames(Clone)(Clone)\nThug.CharLife.currentHealth = 97.2", o);
        Assert.Contains("analytics: quest_complete {quest: quest_2_none}", o);
        Assert.Contains("prefs: CurQuest = 2\nprefs: PlayerGold = 300", o);
        Assert.DoesNotContain("exception", o);
    }

    [Fact]
    public void StreetEventWaitsForAVisiblePointRunsItsItemsInOrderAndPays()
    {
        string o = HostRun.RunFile("street-events.txt");
        Assert.Contains("CurrentBaseEventQuest = null\nStreet(Clone).Transform.position = (0, 0, 20)\nTalk(Clone).Transform.position = (0, 0, 20)\n"
            + "HUD/Event/_textUI.Text.text = Trouble on the street! Help out\nPlayer.Rigidbody.isKinematic = True\n"
            + "EQI_TalkingUI(Clone)/Text.Text.text = Thugs took over the square and left a bomb\nEQI_TalkingUI(Clone)/Text.Text.text = Leave it to me\n"
            + "EQI_TalkingUI._instance = null\nPlayer.Rigidbody.isKinematic = False", o);
        // Killing one of two enemies lowers CountEnemes to 1, and then 100 gold and 100 XP are
        // saved.
        Assert.Contains("CountEnemes = 2\nNpcBoss(Clone).AICharacter.CurrentState = Attack\nGang(Clone).EQI_KillEnemy.CountEnemes = 1\n"
            + "prefs: PlayerGold = 100\nprefs: PlayerXP = 100", o);
        // After the bomb step, saved gold goes from 100 to 250 and XP from 100 to 150.
        Assert.Contains("Bomb(Clone).Transform.position = (0, 0, 20)\nprefs: PlayerGold = 250\nprefs: PlayerXP = 150", o);
        // The run ends with a new event, Street(Clone), becoming current.
        Assert.EndsWith("CurrentBaseEventQuest = null\nEvents.EventQuestSystem.CurrentBaseEventQuest = Street(Clone)\n", o);
        Assert.DoesNotContain("exception", o);
    }
}
