using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>A pickup from the pool just ahead of the ship, then a moment to fly into it.</summary>
    public static GameObject Collect(UpgradeEnum type)
    {
        GameObject pickup = LevelManager.powerUpsBank.GetPowerUp(type);
        pickup.transform.position = Scenes.player.transform.position + new Vector3(0f, 0f, 20f);
        EngineHost.Run(0.5f);
        return pickup;
    }

    /// <summary>The pickups laid so far go back to the pool: the next 600 m are empty.</summary>
    private static void ClearTrack()
    {
        foreach (BlockDetails section in Scenes.levelManager.GetComponentsInChildren<BlockDetails>())
        {
            PowerupSpawner.Reset(section.gameObject, LevelManager.powerUpsBank);
        }
    }

    private static float Energy()
    {
        return Scenes.player.GetComponent<PlayerEnergy>().GetEnergyAmount();
    }

    // The run goes forward in the chosen world, touch halves move it sideways, the track is
    // laid ahead with pickups on it.
    [Fact]
    public void RunMovesShipWithTouchAndLaysSectionsWithPickups()
    {
        TestKit.StartRun();
        Assert.Equal(1, GameManager.SelectedWorldID);
        EngineHost.Run(3f);
        Assert.True(GameManager.CurrentDistance >= 25);
        Assert.Equal(0f, Scenes.player.transform.position.x);

        TestKit.Do("touch 1500 500");
        EngineHost.Run(0.5f);
        Assert.True(Scenes.player.transform.position.x > 1f);
        TestKit.Do("release", "touch 300 500");
        EngineHost.Run(1.5f);
        Assert.True(Scenes.player.GetVelocityX() < 0f);
        TestKit.Do("release");

        BlockDetails[] sections = Scenes.levelManager.GetComponentsInChildren<BlockDetails>();
        Assert.True(sections.Length >= 3);
        Assert.True(sections.Max(x => x.transform.position.z) > Scenes.player.transform.position.z + 400f);
        Assert.NotEmpty(Scenes.levelManager.GetComponentsInChildren<PowerupCollectable>());
        Assert.Contains("[run] distance 20 m", TestKit.Log.ToString());
    }

    // A coin adds its value times the multiplier, a multiplier pickup raises it, energy
    // refills the tank; each pickup goes back to the pool.
    [Fact]
    public void PickupsChangeCreditsMultiplierAndEnergy()
    {
        TestKit.StartRun();
        ClearTrack();
        int credits = GameManager.TotalCredits;

        Assert.False(Collect(UpgradeEnum.Coins).activeSelf);
        Assert.Equal(credits + 1, GameManager.TotalCredits);
        Collect(UpgradeEnum.Multiplier);
        Assert.Equal(2f, PowerupManager.GetCreditMultiplier());
        Collect(UpgradeEnum.Coins);
        Assert.Equal(credits + 3, GameManager.TotalCredits);

        Scenes.player.GetComponent<PlayerEnergy>().Set("energy", 0.3f);
        Collect(UpgradeEnum.Battery);
        Assert.Equal(1f, Energy());
        string log = TestKit.Log.ToString();
        Assert.Contains("InfoText: Coin Multiplier", log);
        Assert.Contains("InfoText: Energy restored!", log);
    }

    // The multiplier stops at 6; it falls back to 1 when its 5 s timer (restarted by each
    // pickup) runs out.
    [Fact]
    public void MultiplierCapsAtSixAndEndsWithItsTimer()
    {
        TestKit.StartRun();
        ClearTrack();
        for (int i = 0; i < 7; i++)
        {
            PowerupManager.SetCreditMultiplier();
        }
        Assert.Equal(6f, PowerupManager.GetCreditMultiplier());
        EngineHost.Run(4.5f);
        Assert.Equal(6f, PowerupManager.GetCreditMultiplier());
        EngineHost.Run(1f);
        Assert.Equal(1f, PowerupManager.GetCreditMultiplier());
    }

    // The ship model swapped in at the start sinks below its cruising height at low energy.
    [Fact]
    public void ShipSinksAtLowEnergy()
    {
        TestKit.StartRun();
        Scenes.player.GetComponent<PlayerEnergy>().Set("energy", 0.1f);
        EngineHost.Run(2f);
        Assert.True(Scenes.player.playerCrash.shipPosition.transform.position.y < 5.9f);
    }

    // After the safe time the tank drains 0.05 a second; a fully upgraded battery halves that.
    [Theory]
    [InlineData(0, 0.2f)]
    [InlineData(20, 0.1f)]
    public void BatteryUpgradeSlowsTheDrain(int batteryLevel, float drainIn4s)
    {
        TestKit.StartNew();
        GameManager.ShipsInfo.GetShipItemInfo(GameManager.ShipsInfo.selectedShip).GetUpgradeInfo(UpgradeEnum.Battery).currentLevel = batteryLevel;
        TestKit.Do("click PlayButton", "touch 960 540", "release");
        EngineHost.Run(6.5f);
        float before = Energy();
        EngineHost.Run(4f);
        Assert.Equal(drainIn4s, before - Energy(), 2);
    }

    // Touches in the top quarter of the screen do not steer; with tilt chosen, touches do not
    // steer and the tilt does.
    [Fact]
    public void SteeringFollowsTheChosenInput()
    {
        TestKit.StartRun();
        EngineHost.Run(3f);
        TestKit.Do("touch 1500 900");
        EngineHost.Run(1f);
        Assert.Equal(0f, Scenes.player.transform.position.x);
        TestKit.Do("release");

        PlayerPrefs.SetFloat("Steering", PlayerInput.ACCELEROMATR_INPUT);
        TestKit.Do("touch 1500 500");
        EngineHost.Run(1f);
        Assert.Equal(0f, Scenes.player.transform.position.x);
        TestKit.Do("release", "tilt 0.2");
        EngineHost.Run(0.5f);
        Assert.True(Scenes.player.transform.position.x > 1f);
    }
}
