using CrimsonPlugins.Internal.Ads;
using UnityEngine;
using Xunit;

public class CrashTests
{
    private static WorldItemInfo Cubus
    {
        get { return GameManager.WorldsInfo.GetWorldItemInfo(1); }
    }

    /// <summary>A run in CUBUS with that record; the reward ad loads within the first second.</summary>
    private static void StartRun(int record, bool waitForAd = true)
    {
        TestKit.StartNew();
        Cubus.record = record;
        TestKit.Do("click PlayButton", "touch 960 540", "release");
        if (waitForAd)
        {
            EngineHost.Run(1.5f);
        }
    }

    /// <summary>
    /// The ship put at that distance against the right wall (sections are 200 long, walls run
    /// from 20 to 180 in each: distance * 10 must fall inside one). It crashes: a continue is
    /// offered, or the run has ended and the ship waits at the start.
    /// </summary>
    private static void CrashAt(int distance)
    {
        Scenes.player.transform.position = new Vector3(29f, 6f, distance * 10f + 5f);
        for (int i = 0; i < 5 && !Ended && !Scenes.player.IfIsCrashed(); i++)
        {
            EngineHost.Step();
        }
        Assert.True(Ended || Scenes.player.IfIsCrashed());
    }

    private static bool Ended
    {
        get { return GameManager.CurrentState == GameManager.GameState.MENU; }
    }

    private static bool ContinueOffered
    {
        get { return GameObject.Find("ContinueScreen") != null; }
    }

    // A crash past 200 m short of the record offers a continue; the watched ad puts the
    // ship back a little behind and the run goes on; the next crash in that run ends it, and a
    // record not beaten stays.
    [Fact]
    public void WatchedAdContinuesTheRunThenTheNextCrashEndsIt()
    {
        StartRun(500);
        CrashAt(250);
        float crashZ = Scenes.player.transform.position.z;
        Assert.True(ContinueOffered);
        Assert.False(Scenes.player.gameObject.activeSelf);

        GameHost.Click("AdButton");
        EngineHost.Run(SuperSonicRewardAd.PlayTime + 0.1f);
        Assert.False(ContinueOffered);
        Assert.True(Scenes.player.gameObject.activeSelf);
        Assert.Equal(0f, Scenes.player.transform.position.x);
        Assert.True(Scenes.player.transform.position.z < crashZ);
        EngineHost.Run(2f);
        Assert.True(Scenes.player.transform.position.z > crashZ + 100f);
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);

        CrashAt(270);
        Assert.False(ContinueOffered);
        Assert.Equal(GameManager.GameState.MENU, GameManager.CurrentState);
        Assert.True(GameObject.Find("ResultScreen").activeInHierarchy);
        Assert.Equal(500, Cubus.record);
    }

    // An ad closed before its end gives no continue: the run ends.
    [Fact]
    public void AdClosedEarlyEndsTheRun()
    {
        StartRun(500);
        CrashAt(250);
        SuperSonicRewardAd.WatchedToEnd = false;
        GameHost.Click("AdButton");
        EngineHost.Run(SuperSonicRewardAd.PlayTime + 0.1f);
        Assert.False(ContinueOffered);
        Assert.Equal(GameManager.GameState.MENU, GameManager.CurrentState);
    }

    // AdAdapter's rules: no pad, once a run, a ready ad, and a distance short of the record that
    // is past 1000 m, or past 200 m and 30% of the record.
    [Theory]
    [InlineData(250, 500, false, true, true)]
    [InlineData(1150, 5000, false, true, true)]
    [InlineData(250, 1000, false, true, false)]
    [InlineData(150, 500, false, true, false)]
    [InlineData(250, 240, false, true, false)]
    [InlineData(250, 500, true, true, false)]
    [InlineData(250, 500, false, false, false)]
    public void ContinueIsOfferedByTheRules(int distance, int record, bool pad, bool adReady, bool offered)
    {
        StartRun(record, adReady);
        if (pad)
        {
            TestKit.Do("pad connect");
        }
        CrashAt(distance);
        Assert.Equal(offered, ContinueOffered);
        Assert.Equal(offered ? GameManager.GameState.Playing : GameManager.GameState.MENU, GameManager.CurrentState);
    }

    // Out of energy, the ship stays in sight; the countdown running out resigns: the run ends.
    [Fact]
    public void EnergyOutCrashThenCountdownEndsTheRun()
    {
        StartRun(500);
        EngineHost.Run(5f);
        Scenes.player.transform.position = new Vector3(0f, 6f, 2505f);
        Scenes.player.GetComponent<PlayerEnergy>().Set("energy", 0.01f);
        EngineHost.Run(1f);
        Assert.True(Scenes.player.IfIsCrashed());
        Assert.True(Scenes.player.gameObject.activeSelf);
        Assert.True(ContinueOffered);

        EngineHost.Run(ScenesContinueTime());
        Assert.False(ContinueOffered);
        Assert.Equal(GameManager.GameState.MENU, GameManager.CurrentState);
        Assert.Contains("ResultScreen opens", TestKit.Log.ToString());
    }

    // The invincibility bonus of the second section lets the ship through a wall; the first wall
    // after it ends crashes the ship.
    [Fact]
    public void InvincibleShipPassesObstaclesUntilTheBonusEnds()
    {
        StartRun(500);
        Transform bonus = Scenes.levelManager.GetComponentInChildren<InsensivityBonus>().transform.parent;
        Scenes.player.transform.position = bonus.position - new Vector3(0f, 0f, 10f);
        EngineHost.Run(0.2f);
        Scenes.player.transform.position = new Vector3(29f, 6f, Scenes.player.transform.position.z + 20f);
        EngineHost.Run(4f);
        Assert.False(Ended);
        EngineHost.Run(3f);
        Assert.True(Ended);
        Assert.Contains("You are normal!!", TestKit.Log.ToString());
    }

    private static float ScenesContinueTime()
    {
        ContinueScreenTest screen = GameObject.Find("ContinueScreen").GetComponent<ContinueScreenTest>();
        return screen.m_delayAtStart + screen.m_continueTime + 0.5f;
    }

    // The record rises when beaten and never falls; closing the continue screen ends the run,
    // once, and the next run is offered a continue again; the coins of the run are kept.
    [Fact]
    public void RecordOnlyRisesAndCoinsAreKept()
    {
        StartRun(300);
        RunTests.Collect(UpgradeEnum.Coins);
        CrashAt(250);
        GameHost.Click("CloseButton");
        EngineHost.Run(0.5f);
        Assert.Equal(GameManager.GameState.MENU, GameManager.CurrentState);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(TestKit.Log.ToString(), "SAVEING"));
        Assert.Equal(300, Cubus.record);
        int coins = GameManager.TotalCredits;
        Assert.True(coins > 0);

        TestKit.Do("click PlayButton", "touch 960 540", "release");
        CrashAt(250);
        Assert.True(ContinueOffered);
        GameHost.Click("CloseButton");
        EngineHost.Run(0.5f);

        TestKit.Do("click PlayButton", "touch 960 540", "release");
        CrashAt(410);
        Assert.Equal(410, GameManager.WorldsInfo.GetWorldItemInfo(1).record);
        GameHost.Boot();
        Assert.Equal(410, GameManager.WorldsInfo.GetWorldItemInfo(1).record);
        Assert.True(GameManager.TotalCredits >= coins);
    }
}
