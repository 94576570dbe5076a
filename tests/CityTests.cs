/*
 * Runs the city example scripts through HostRun and checks the printed trace, where most lines
 * read as object path, component, member and value. Each test runs one examples script in a fresh
 * load context, so static lists such as spawned objects start empty. It then asserts that no
 * exception text appears and that certain lines occur. Many expected strings join several lines
 * with newlines, so the order of those lines is checked as well as their presence.
 */
using Xunit;

public class CityTests
{
    [Fact]
    public void PlayerGetsInDrivesAndLeavesCarsWithAndWithoutSeatPoints()
    {
        string o = HostRun.Run("include examples/car-walk.txt");
        Assert.DoesNotContain("exception", o);
        Assert.Contains("Hero.GTAThirdPersonCharacter.SitInCarController = null", o);
        // The new driver, the closed left door and the inCar panel must print as one unbroken run,
        // in that order.
        Assert.Contains("Car/Seats.CarSeatsSystem.HumanDriver = Hero\nCar/DoorL.CarInteractiveDoor.IsOpened = False\nHero.PlayerState.neededUIPanel = inCar", o);
        // The regex matches any printed speed made of a 7 and another digit, such as 72 or 75.4,
        // so small changes in the driven speed still pass.
        Assert.Matches(@"RCC_CarControllerV3.speed = 7\d", o);
        Assert.Contains("Car/Seats.CarSeatsSystem.HumanDriver = null", o);
        // Leaving turns physics back on (isKinematic False) on the line just before the move panel
        // returns.
        Assert.Contains("Hero.Rigidbody.isKinematic = False\nHero.PlayerState.neededUIPanel = move", o);
        // In Van/Car, IsCharVisible goes False on the line right after the driver is set.
        Assert.Contains("Van/Car.CarSeatsSystem.HumanDriver = Hero\nVan/Car.CarSeatsSystem.IsCharVisible = False", o);
        // StartsWith fixes the very first output: the two options dropdowns are set to 2 and 3
        // before anything else prints.
        Assert.StartsWith("Options/Controller.Dropdown.value = 2\nOptions/Behavior.Dropdown.value = 3\n", o);
        // Nothing may print after the final return to the Menu scene.
        Assert.EndsWith("load scene: Menu\n", o);
    }

    [Fact]
    public void EnterButtonLightsByParkedOrStoppedCarsNotMovingOrRaceCarsAndNoPedestrianSpawnsByACar()
    {
        string o = HostRun.Run("include examples/car-enter.txt");
        Assert.DoesNotContain("exception", o);
        // The enter button lights and then goes dark as the first two lines of the run.
        Assert.StartsWith("Hero.PlayerState.isCarEnterBtnActive = True\nHero.PlayerState.isCarEnterBtnActive = False\n", o);
        // No pedestrian has spawned yet, and a car moving at 6.8 keeps the button off.
        Assert.Contains("spawnedObjects = []\nCarSedan(Clone).RCC_CarControllerV3.speed = 6.8\nHero.PlayerState.isCarEnterBtnActive = False\n", o);
        // Once the speed reads 0 the button lights again, and entering makes Hero the driver.
        Assert.Contains("speed = 0\nHero.PlayerState.isCarEnterBtnActive = True\nCarSedan(Clone)/Seats.CarSeatsSystem.HumanDriver = Hero\n", o);
        // The $ after the newline anchors this to the last line, which must list exactly one
        // spawned object whose name starts with Npc.
        Assert.Matches(@"spawnedObjects = \[Npc\w+\(Clone\)\]\n$", o);
    }

    [Fact]
    public void TrafficSpawnsAtTheRoadEdgeWithDriversOutsideBlockedAreasAndFarCarsGo()
    {
        string o = HostRun.Run("include examples/traffic.txt");
        Assert.DoesNotContain("exception", o);
        // The traffic list is still empty on the line right after the Add log.
        Assert.Contains("log: Add\nTraffic.TrafficCarsGenerator.spawnedObjects = []", o);
        Assert.Contains("spawnedObjects = [CarSedan(Clone), CarSedan(Clone), CarSedan(Clone)]", o);
        // The cop's car line is followed by a dump of Route, with its TestNavMesh component and
        // three Sphere children.
        Assert.Contains("Car/Seats.CarSeatsSystem.HumanDriver = NpcCop(Clone)\nRoute [active] tag=Untagged layer=0 position=(0, 0, 0)\n"
            + "  components: Transform, TestNavMesh\n  children: Sphere, Sphere, Sphere", o);
        Assert.Contains("CarSedan(Clone)/Seats.CarSeatsSystem.HumanDriver = NpcWalker(Clone)", o);
        Assert.Contains("AICharacter.CurrentState = DrivingCar", o);
        // After traffic clears, the cars left standing are the ones listed in StayCar.
        Assert.Contains("Traffic.TrafficCarsGenerator.spawnedObjects = []\nStayCar.listCarControllers = [Car, CarVan(Clone)]", o);
        // The x value prints as -0 because it is a negative zero, so the parked van stands at z
        // -77.
        Assert.Contains("Parked.EmptyCarsGenerator.spawnedObjects = [CarVan(Clone)]\nCarVan(Clone).Transform.position = (-0, 0, -77)", o);
        // The arrow dump (TargetArrowCar, no children) is followed by the arrow's target,
        // QuestCar.
        Assert.Contains("components: Transform, TargetArrowCar\n  children: none\nArrow_npc_red(Clone).ArrowAnimation.targetGoal = QuestCar", o);
    }

    [Fact]
    public void PedestriansCopsAndCriminalsSpawnOnThePavementInRangeAndFarOnesGo()
    {
        string o = HostRun.Run("include examples/people.txt");
        Assert.DoesNotContain("exception", o);
        // The pedestrian list is empty as the very first line.
        Assert.StartsWith("People.FootPassangersGenerator.spawnedObjects = []\n", o);
        // Four NPCs spawn in exactly this order, two of them cops.
        Assert.Contains("spawnedObjects = [NpcCop(Clone), NpcCriminal(Clone), NpcWalker(Clone), NpcCop(Clone)]", o);
        Assert.Contains("Marks.Peshehodes.chars = [NpcWoman(Clone)]", o);
        // A spawned cop reports 120 health.
        Assert.Contains("NpcCop(Clone).CharLife.CurrentHealth = 120", o);
        // At the end both lists are empty and only Hero is left in CharLife.charlifes.
        Assert.EndsWith("spawnedObjects = []\nMarks.Peshehodes.chars = []\nCharLife.charlifes = [Hero]\n", o);
    }

    [Fact]
    public void NpcsWanderTakeCarsDragTheDriverOutAttackEscapeFollowAndGuardThePresident()
    {
        string o = HostRun.Run("include examples/npc-ai.txt");
        Assert.DoesNotContain("exception", o);
        // The follow point is printed to three decimals.
        Assert.Contains("Walker.AICharacter.CurrentState = Neutral\nWalker.AICharacter.FollowPoint = (21.921, 0, 13.511)", o);
        // The criminal takes the Van, switches to DrivingCar, and the Van then reads speed 35, in
        // that order.
        Assert.Contains("Van/Car.CarSeatsSystem.HumanDriver = Criminal\nCriminal.AICharacter.CurrentState = DrivingCar\nVan.RCC_CarControllerV3.speed = 35", o);
        Assert.Contains("Cop.AICharacter.CurrentState = GetOutFromCar", o);
        // The driver seat is emptied before the cop turns to attack Hero.
        Assert.Contains("Car/Seats.CarSeatsSystem.HumanDriver = null\nCop.AICharacter.CurrentState = Attack\nCop.AICharacter.AttackTarget = Hero", o);
        // The front trigger goes from not detecting to detecting on consecutive lines.
        Assert.Contains("Van/Front.AICarTrigger.Detect = False\nVan/Front.AICarTrigger.Detect = True", o);
        // The walker first escapes from Criminal and then turns to attack it.
        Assert.Contains("Walker.AICharacter.CurrentState = Escape\nWalker.AICharacter.AttackTarget = Criminal\nWalker.AICharacter.CurrentState = Attack", o);
        Assert.Contains("Walker.AICharacter.CurrentState = Follow\nWalker.AICharacter.FollowTarget = Hero", o);
        // A spawned cop attacks right after the target position at x -65 prints.
        Assert.Contains("target_pos = (-65, 0, 0)\nNpcCop(Clone).AICharacter.CurrentState = Attack", o);
    }

    [Fact]
    public void MinimapScrollsUnderTheCameraAndMarksFollowTheirTargetsWithinTheRim()
    {
        string o = HostRun.Run("include examples/minimap.txt");
        Assert.DoesNotContain("exception", o);
        Assert.Contains("CarMark.RectTransform.anchoredPosition = (0, 10)", o);
        Assert.Contains("CriminalMark.RectTransform.anchoredPosition = (0, 94.999)", o);
        // With the pivot at (0.75, 0.5), the map turns 90 degrees about z and the car mark sits at
        // (0, -50).
        Assert.Contains("pivot = (0.75, 0.5)\nHUD/Map.RectTransform.eulerAngles = (-0, 0, 90)\nHUD/Map/Marks/CarMark.RectTransform.anchoredPosition = (0, -50)", o);
        // The marks container ends the run with exactly two children.
        Assert.EndsWith("children: WalkerMark, CriminalMark\n", o);
    }

    [Fact]
    public void WorldPropsReactHydrantTreesEffectsWreckAndFollowers()
    {
        string o = HostRun.Run("include examples/props.txt");
        Assert.DoesNotContain("exception", o);
        // The hydrant's water comes on, and a fontan(Clone) line follows.
        Assert.Contains("Hydrant/Water.GameObject.activeSelf = True\nfontan(Clone)", o);
        Assert.Contains("Crate.BoxCollider.enabled = True\nDoor/Handle.Transform.localPosition = (0, 1, 0)\nParts [active]", o);
        // Two tree blocks exist, and the one at (900, 0, 900) is inactive.
        Assert.Contains("children: treesBlocs pos = (100.0, 0.0, 100.0), treesBlocs pos = (900.0, 0.0, 900.0) (inactive)", o);
        Assert.Contains("Smoke.GameObject.activeSelf = False", o);
        // The follow script and the camera switch off, then the follow script comes back on, in
        // that order.
        Assert.Contains("CamRig.CameraFollowChar.enabled = False\nCamRig/Camera.Camera.enabled = False\nCamRig.CameraFollowChar.enabled = True", o);
        // The hydrant object itself is deactivated right after its dump.
        Assert.Contains("components: Transform, GidrantLife\n  children: Water\nHydrant.GameObject.activeSelf = False", o);
    }
}
