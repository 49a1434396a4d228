using UnityEngine;
using Xunit;

public class WorldsTests
{
    // On world select, DESERTUM (tapped to the centre) is refused one coin short, then bought
    // with exactly its price, which shows the world reward, and is still bought after a restart.
    [Fact]
    public void BuyingAWorldNeedsItsPriceAndIsKept()
    {
        TestKit.StartNew();
        GameManager.TotalCredits = 4999;
        TestKit.Do("click PlayButton", "touch 1660 540", "release", "wait 1", "click BuyCoinsButton");
        Assert.Contains("[text] CoinPriceText: 5000", TestKit.Log.ToString());
        Assert.Contains("[text] PreviousWorldText: CUBUS", TestKit.Log.ToString());
        Assert.False(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        Assert.Equal(4999, GameManager.TotalCredits);
        Assert.False(Scenes.RewardBanner.gameObject.activeSelf);

        GameManager.TotalCredits = 5000;
        TestKit.Do("click BuyCoinsButton");
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        Assert.Equal(0, GameManager.TotalCredits);
        Assert.True(Scenes.RewardBanner.transform.Find("RewardWorld").gameObject.activeInHierarchy);

        TestKit.Start();
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
    }

    // A world is won free once the previous world's record reaches its distance, but a world whose
    // previous one is not bought stays locked: neither won nor bought with coins.
    [Fact]
    public void WorldsUnlockByDistanceOnlyAfterThePreviousOne()
    {
        TestKit.StartNew();
        GameManager.TotalCredits = 50000;
        TestKit.Do("click PlayButton");
        WorldSelectManager manager = Object.FindObjectOfType<WorldSelectManager>();
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 999;
        GameManager.WorldsInfo.GetWorldItemInfo(2).record = 5000;
        manager.BuyWithCoins(3);
        TestKit.Do("wait 0.1");
        Assert.False(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        Assert.False(GameManager.WorldsInfo.GetWorldItemInfo(3).isBought);
        Assert.Equal(50000, GameManager.TotalCredits);

        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 1000;
        TestKit.Do("wait 0.1");
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(3).isBought);
        Assert.Equal(50000, GameManager.TotalCredits);
    }

    // A tap on the centred bought world starts a run in it.
    [Fact]
    public void TappingABoughtWorldStartsARunThere()
    {
        TestKit.StartNew();
        GameManager.WorldsInfo.GetWorldItemInfo(2).isBought = true;
        TestKit.Do("click PlayButton", "touch 1660 540", "release", "wait 1", "touch 960 540", "release", "wait 0.5");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.Equal(2, GameManager.SelectedWorldID);
    }
}
