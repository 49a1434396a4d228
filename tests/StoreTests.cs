using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    private static int BoughtSlices(string bar)
    {
        ProgressBar progressBar = GameObject.Find(bar).GetComponent<ProgressBar>();
        int count = 0;
        foreach (Image slice in progressBar.GetComponentsInChildren<Image>())
        {
            count += slice.color == progressBar.boughtColor ? 1 : 0;
        }
        return count;
    }

    // Scout (tapped to the centre, the finger moving a few pixels) is bought, then one Battery level (its bar fills a slice);
    // the next level is refused with no coins left; leaving the store selects Scout, whose model
    // and Battery level reach the run.
    [Fact]
    public void BuyingAShipAndAnUpgradeChangesTheRun()
    {
        TestKit.StartNew();
        GameManager.TotalCredits = 2100;
        TestKit.Do("click StoreButton", "touch 1760 540", "touch 1769 540", "release", "wait 1");
        Assert.Equal(1f, PowerupManager.GetMultiplier(UpgradeEnum.Battery));

        TestKit.Do("click ScoutBuyButton", "click Scout_Battery_BuyButton", "click Scout_Battery_BuyButton");
        Assert.Equal(0, GameManager.TotalCredits);
        Assert.Equal(1, GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.Scout).GetUpgradeInfo(UpgradeEnum.Battery).currentLevel);
        Assert.Equal(1, BoughtSlices("Scout_Battery_Levels"));

        TestKit.Do("click StorePlayButton", "touch 960 540", "release", "wait 0.5");
        Assert.Equal(ShipEnum.Scout, GameManager.ShipsInfo.selectedShip);
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.Equal(1.05f, PowerupManager.GetMultiplier(UpgradeEnum.Battery), 4);
        Assert.NotNull(GameManager.Player.transform.Find("Scout(Clone)"));
    }

    // The store opens on the selected ship, so leaving it at once keeps that ship.
    [Fact]
    public void LeavingTheStoreAtOnceKeepsTheSelectedShip()
    {
        TestKit.StartNew();
        GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.Racer).isBought = true;
        GameManager.ShipsInfo.selectedShip = ShipEnum.Racer;
        TestKit.Do("click StoreButton", "click StoreBackButton");
        Assert.Equal(ShipEnum.Racer, GameManager.ShipsInfo.selectedShip);
    }

    // Levels count to 20: the value goes from its minimum at level 0 to its maximum at 20, and
    // stays there above.
    [Theory]
    [InlineData(0, 1f)]
    [InlineData(10, 2f)]
    [InlineData(20, 3f)]
    [InlineData(25, 3f)]
    public void UpgradeLevelMapsToValue(int level, float value)
    {
        UpgradeToMultiplierAdapter adapter = new UpgradeToMultiplierAdapter(new System.Collections.Generic.List<UpgradeInfo> { new UpgradeInfo(UpgradeEnum.Coins, level) });
        Assert.Equal(value, adapter.GetValue(UpgradeEnum.Coins, 1f, 3f), 4);
        Assert.Equal(0f, adapter.GetMultiplier(UpgradeEnum.Magnet));
    }

    // With a pad, from the centre ship (button 1): right goes to the play button (3), up comes back;
    // left goes to the back button (2) on the first ship (it has no upgrades), up comes back; up on
    // button 1 scrolls to the next ship, where accept buys it; left then picks its first upgrade
    // that coins can buy (its slot 12: id 22), accept buys a level, the selection falls back to button 1 once
    // no more can be bought, and accept there leaves for world select with the ship selected.
    [Fact]
    public void PadNavigatesTheStoreFromButtonOne()
    {
        TestKit.StartNew();
        GameManager.TotalCredits = 2100;
        TestKit.Do("pad connect", "click StoreButton");
        PadMenuShipStore pad = Object.FindObjectOfType<PadMenuShipStore>();
        Assert.Equal(1, pad.Selected.id);

        TestKit.Do("pad axis 1 1_5th axis", "pad axis 0 1_5th axis");
        Assert.Equal(3, pad.Selected.id);
        Assert.Contains("[screen] StorePlayButtonHighlight opens", TestKit.Log.ToString());
        TestKit.Do("pad axis -1 1_6th axis", "pad axis 0 1_6th axis");
        Assert.Equal(1, pad.Selected.id);
        TestKit.Do("pad axis -1 1_5th axis", "pad axis 0 1_5th axis");
        Assert.Equal(2, pad.Selected.id);
        TestKit.Do("pad axis -1 1_6th axis", "pad axis 0 1_6th axis");
        Assert.Equal(1, pad.Selected.id);

        TestKit.Do("pad axis -1 1_6th axis", "pad axis 0 1_6th axis", "wait 1", "pad press JoystickButton0", "pad release JoystickButton0");
        Assert.True(GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.Scout).isBought);
        TestKit.Do("pad axis -1 1_5th axis", "pad axis 0 1_5th axis");
        Assert.Equal(22, pad.Selected.id);
        TestKit.Do("pad press JoystickButton0", "pad release JoystickButton0", "pad press JoystickButton0", "pad release JoystickButton0");
        Assert.Equal(1, GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.Scout).GetUpgradeInfo(UpgradeEnum.Battery).currentLevel);
        Assert.Equal(ShipEnum.Scout, GameManager.ShipsInfo.selectedShip);
        Assert.True(GameObject.Find("WorldSelectionScreen").activeInHierarchy);
    }
}
