using System.IO;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
    private static SaveLoadManager Saves { get { return Singleton<SaveLoadManager>.Instance; } }

    private static void SignIn()
    {
        TestKit.Do("click EULAAcceptButton");
    }

    // A first start on one device saves world 2 bought and no coins to the cloud; then a first
    // start on a second device (sharing the saved-games folder) that has 500 coins.
    private static string CloudSaveFromAnotherDevice()
    {
        string first = TestKit.NewDevice();
        TestKit.Start();
        SignIn();
        GameManager.WorldsInfo.GetWorldItemInfo(2).isBought = true;
        GameManager.SaveWorldsInfo();
        Saves.PrepareDataAndSave();
        GameHost.Wait(1);
        Application.persistentDataPath = Path.Combine(Path.GetDirectoryName(first), "device2");
        TestKit.Start();
        GameManager.TotalCredits = 500;
        return first;
    }

    private static SaveLoadManager.SaveData Copy(SaveLoadManager.SaveData save)
    {
        return Serializer.LoadFromString<SaveLoadManager.SaveData>(Serializer.SaveToString(save));
    }

    private static string Progress()
    {
        SaveLoadManager.SaveData save = Saves.GetLocalSaveData();
        return Serializer.SaveToString(save.worldsInfo) + Serializer.SaveToString(save.shipsInfo) + save.coins;
    }

    // The cloud save owns a world, the device has more coins: a conflict the player settles.
    [Fact]
    public void MixedCloudSaveBecomesAConflictAndChoosingCloudAppliesIt()
    {
        CloudSaveFromAnotherDevice();
        SignIn();
        GameHost.Wait(1);
        Assert.True(Saves.IsConflict());
        TestKit.Do("click CloudConflictButton");
        Assert.Contains("[text] LocalCoins: 500", TestKit.Log.ToString());
        Assert.Contains("[text] CloudWorlds: 2", TestKit.Log.ToString());

        int mark = TestKit.Log.ToString().Length;
        TestKit.Do("click CloudSaveButton");
        GameHost.Wait(1);
        Assert.Null(Object.FindObjectOfType<CloudSaveConflictManager>());
        Assert.False(Saves.IsConflict());
        Assert.Equal(0, GameManager.TotalCredits);
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        Assert.Contains("Games Saved Succesfully", TestKit.Log.ToString().Substring(mark));
    }

    // A device that last loaded an older cloud save saves while the newer one loads: the
    // service's conflict goes to ConflictResolver, which keeps the mixed cloud save.
    [Fact]
    public void ServiceConflictKeepsTheMixedCloudSave()
    {
        string first = CloudSaveFromAnotherDevice();
        SignIn();
        GameHost.Wait(1);
        Saves.ExtortLocalSaveData();
        GameHost.Wait(1);

        Application.persistentDataPath = first;
        TestKit.Start();
        for (int i = 0; i < 100 && !Saves.IsLoading(); i++)
        {
            EngineHost.Step();
        }
        Saves.PrepareDataAndSave();
        GameHost.Wait(1);
        Assert.True(Saves.IsConflict());
        Assert.Equal(500, Saves.GetCloudConflictedSaveData().coins);
    }

    // The listed cloud save is gone when its load is asked (deleted elsewhere): loading ends.
    [Fact]
    public void ACloudSaveGoneBeforeItsLoadEndsTheLoading()
    {
        CloudSaveFromAnotherDevice();
        string folder = Path.Combine(Application.persistentDataPath, "..", "savedgames");
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += result => Directory.Delete(folder, true);
        SignIn();
        GameHost.Wait(1);
        Assert.False(Saves.IsLoading());
    }

    // IsBetterSave/GetBestSave: a cloud save at least as good everywhere is applied, a worse one
    // kept out, a mixed one held as a conflict; upgrade levels count on ships both own.
    [Theory]
    [InlineData("more coins", "cloud")]
    [InlineData("fewer coins", "local")]
    [InlineData("world, fewer coins", "conflict")]
    [InlineData("ship, fewer coins", "conflict")]
    [InlineData("upgrade", "cloud")]
    [InlineData("upgrade, fewer coins", "conflict")]
    [InlineData("unbought ship's upgrade, fewer coins", "local")]
    public void LoadedCloudSaveIsAppliedKeptOrHeldAsConflict(string cloudHas, string expected)
    {
        TestKit.StartNew();
        GameManager.TotalCredits = 100;
        SaveLoadManager.SaveData cloud = Copy(Saves.GetLocalSaveData());
        cloud.coins = cloudHas.Contains("fewer coins") ? 50 : cloudHas.Contains("more coins") ? 200 : 100;
        cloud.worldsInfo.GetWorldItemInfo(2).isBought = cloudHas.StartsWith("world");
        cloud.shipsInfo.GetShipItemInfo(ShipEnum.Scout).isBought = cloudHas.StartsWith("ship");
        ShipEnum upgraded = cloudHas.StartsWith("unbought") ? ShipEnum.Titan : ShipEnum.Starter;
        cloud.shipsInfo.GetShipItemInfo(upgraded).GetUpgradeInfo(UpgradeEnum.Magnet).currentLevel = cloudHas.Contains("upgrade") ? 2 : 0;
        string before = Progress();

        Singleton<RankingCloudAdapter>.Instance.p_saveGameInstance.p_loadedGamestate = Serializer.SaveToString(cloud);
        Saves.LoadGame();

        string outcome = Saves.IsConflict() ? "conflict" : Progress() != before ? "cloud" : "local";
        Assert.Equal(expected, outcome);
    }

    // ConflictResolver(cloud, local): the local snapshot only when it is better.
    [Fact]
    public void ConflictResolverKeepsCloudUnlessLocalIsBetter()
    {
        TestKit.StartNew();
        GameManager.TotalCredits = 100;
        SaveLoadManager.SaveData data = Copy(Saves.GetLocalSaveData());
        GP_Snapshot rich = new GP_Snapshot { stringData = Serializer.SaveToString(data) };
        data.coins = 50;
        GP_Snapshot poor = new GP_Snapshot { stringData = Serializer.SaveToString(data) };
        data.worldsInfo.GetWorldItemInfo(3).isBought = true;
        GP_Snapshot mixed = new GP_Snapshot { stringData = Serializer.SaveToString(data) };

        Assert.Same(rich, Saves.ConflictResolver(poor, rich));
        Assert.Same(mixed, Saves.ConflictResolver(mixed, rich));
        Assert.Same(rich, Saves.ConflictResolver(rich, poor));
    }
}
