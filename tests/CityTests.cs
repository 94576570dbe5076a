using Xunit;

public class CityTests
{
    [Fact]
    public void PlayerGetsInDrivesAndLeavesCarsWithAndWithoutSeatPoints()
    {
        string o = HostRun.Run("include examples/e1-car.txt");
        Assert.DoesNotContain("exception", o);
        Assert.Contains("Hero.GTAThirdPersonCharacter.SitInCarController = null", o);
        Assert.Contains("Car/Seats.CarSeatsSystem.HumanDriver = Hero\nCar/DoorL.CarInteractiveDoor.IsOpened = False\nHero.PlayerState.neededUIPanel = inCar", o);
        Assert.Matches(@"RCC_CarControllerV3.speed = 7\d", o);
        Assert.Contains("Car/Seats.CarSeatsSystem.HumanDriver = null", o);
        Assert.Contains("Hero.Rigidbody.isKinematic = False\nHero.PlayerState.neededUIPanel = move", o);
        Assert.Contains("Van/Car.CarSeatsSystem.HumanDriver = Hero\nVan/Car.CarSeatsSystem.IsCharVisible = False", o);
    }
}
