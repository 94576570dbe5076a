/*
 * Plays street-job scripts (a gang to kill, taxi fares and an endless taxi) and checks quest
 * progress, NPC AI state and payouts in the printed trace. Each test also fails if the output
 * contains "exception", and the first two also fail on "host error". Fragments with embedded
 * newlines pin the order of related prints.
 */
using Xunit;

public class StreetJobTests
{
    [Fact]
    public void GangSpawnsNearItsSpotAttacksCloseAndTheQuestsEndWhenTheEnemiesAreDead()
    {
        string o = HostRun.RunFile("kill.txt");
        Assert.Contains("HUD/enemyText.Text.text = Enemies left : 3\nHUD/Map/Marks/MiniMapMark(Clone).Image.color = (1, 0, 0, 1)", o);
        // Each spawned criminal starts in the Neutral state, is marked red on the map and gets an
        // arrow aimed at its Hips.
        Assert.Contains("components: Transform, KillEnemiesJob\n  children: none\nNpcCriminal(Clone).AICharacter.CurrentState = Neutral\n"
            + "NpcCriminal(Clone).IndicateObjOnMap.Color = (1, 0, 0, 1)\nArrow_npc_red(Clone).ArrowAnimation.targetGoal = Hips", o);
        Assert.Contains("CurrentState = Attack\nNpcBoss(Clone).AICharacter.AttackTarget = Hero", o);
        Assert.Contains("Enemies left : 1\nQuests.GTAQuestSystem.CurrentQuest = Gang(Clone)", o);
        // Finishing the first quest saves CurQuest 1 and gold 600; the second later gives 2 and
        // 1100, which is 500 more.
        Assert.Contains("prefs: CurQuest = 1\nprefs: PlayerGold = 600", o);
        // The runner follows two path points in turn, then switches to Attack, and its
        // path-running component is turned off.
        Assert.Contains("NpcRunner(Clone).AICharacter.CurrentState = Follow\nNpcRunner(Clone).AICharacter.FollowPoint = (20, 0, 40)\n"
            + "NpcRunner(Clone).AICharacter.FollowPoint = (20, 0, 80)\nNpcRunner(Clone).AICharacter.CurrentState = Attack\n"
            + "NpcRunner(Clone).RunningToPath.enabled = False", o);
        Assert.Contains("prefs: CurQuest = 2\nprefs: PlayerGold = 1100", o);
        Assert.DoesNotContain("exception", o);
        Assert.DoesNotContain("host error", o);
    }

    [Fact]
    public void TaxiPassengersBoardBesideTheCarGetOffAtTheEndMarkAndADeadOneFailsTheQuest()
    {
        string o = HostRun.RunFile("taxi.txt");
        // Only S1 is active while the walker waits at (-6, 0, 20).
        Assert.Contains("children: S1, E1 (inactive), S2 (inactive), E2 (inactive)\nNpcWalker(Clone).Transform.position = (-6, 0, 20)", o);
        Assert.Contains("activeSelf = True\nNpcWalker(Clone).GameObject.activeSelf = False\nArrow_npc_green(Clone)/Arrow.MeshRenderer.enabled = False\n"
            + "Taxi(Clone)/Job [active] tag=Untagged layer=0 position=(0, 0, 0)\n  components: Transform, TaxiJob\n  children: S1 (inactive), E1, S2", o);
        Assert.Contains("NavMeshAgent, IsCameraFarAwayThenDestroyNPC\n", o);
        Assert.Contains("children: S1 (inactive), E1 (inactive), S2, E2 (inactive)\nNpcWoman(Clone).GTAThirdPersonCharacter.mMove = (0, 0, 1)\n", o);
        // The regex accepts an x of 10.5 or 11.5 for the passenger. Two arbitrary lines may follow
        // before the S2-active children line. The drop-off then hides the passenger and logs quest
        // completion.
        Assert.Matches(@"NpcWoman\(Clone\).Transform.position = \(1[01].5, 0, 39\)\n.*\n.*\n  children: S1 \(inactive\), E1 \(inactive\), S2, E2 \(inactive\)\n"
            + @"NpcWoman\(Clone\).GameObject.activeSelf = False\nanalytics: quest_complete", o);
        Assert.Contains("prefs: CurQuest = 1\nprefs: PlayerGold = 100", o);
        // A failed taxi quest is logged and raises the achievement progress. CurQuest stays at 1
        // while gold rises from 100 to 200.
        Assert.Contains("analytics: quest_failed {quest: quest_2_taxi}\nprefs: AchProgress_quests = 50\nprefs: CurQuest = 1\nprefs: PlayerGold = 200", o);
        Assert.DoesNotContain("exception", o);
        Assert.DoesNotContain("host error", o);
    }

    [Fact]
    public void EndlessTaxiPaysEachFareAndReplacesADeadPassenger()
    {
        string o = HostRun.RunFile("taxi-endless.txt");
        // Each fare is paid at once and announced in a notification.
        Assert.Contains("prefs: PlayerGold = 100\nUINotification(Clone)/Panel/Message.Text.text = Gold earned 100", o);
        Assert.Contains("children: S1 (inactive), E1 (inactive), S2, E2 (inactive)\nNpcWalker(Clone).Transform.position = (10, 0, 40)\nNpcWalker(Clone).GTAThirdPersonCharacter.mMove = (0, 0, 1)", o);
        // The output ends with a fresh walker at the first stop and the minimap mark pointed at
        // it.
        Assert.EndsWith("children: S1, E1 (inactive), S2 (inactive), E2 (inactive)\nNpcWalker(Clone).Transform.position = (-6, 0, 20)\n"
            + "HUD/Map/Marks/MiniMapMark(Clone).MiniMapMark.target = NpcWalker(Clone)\n", o);
        Assert.DoesNotContain("exception", o);
    }
}
