using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class RankingTests
{
    private static WorldItemInfo World(int id)
    {
        return GameManager.WorldsInfo.GetWorldItemInfo(id);
    }

    private static long? BoardScore(int worldID)
    {
        ILeaderboard board = Social.CreateLeaderboard();
        board.id = Scenes.LeaderboardIds[worldID - 1];
        board.LoadScores(null);
        return board.localUserScore.rank == -1 ? (long?)null : board.localUserScore.value;
    }

    // A run in CUBUS that ends at that distance.
    private static void Run(int distance)
    {
        TestKit.Do("click PlayButton", "touch 960 540", "release", "wait 0.5");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Scenes.levelManager.TotalDistance = distance;
        GameManager.OnGameOver();
        GameHost.Wait(2);
    }

    // Accepting the EULA signs in; a record run is reported and unlocks the distance
    // achievement once.
    [Fact]
    public void SignInReportsRecordsAndUnlocksAchievementsOnce()
    {
        TestKit.StartNew();
        TestKit.Do("click EULAAcceptButton");
        GameHost.Wait(1);
        Assert.True(Social.localUser.authenticated);

        Run(1200);
        Assert.Equal(1200, World(1).record);
        Assert.Equal(World(1).record, BoardScore(1));
        Run(1500);
        Assert.Equal(World(1).record, BoardScore(1));
        Assert.Single(Regex.Matches(TestKit.Log.ToString(), "Achievement unlocked status: True"));
    }

    // Partial progress reports are not an unlock: the steps are sent until the achievement is full,
    // then no more.
    [Fact]
    public void IncrementedAchievementCompletesOverSeveralReports()
    {
        TestKit.StartNew();
        TestKit.Do("click EULAAcceptButton");
        IOSGameCenter gameCenter = Object.FindObjectOfType<IOSGameCenter>();
        gameCenter.AchievementIncrement(RCAchievement.achievement_empty_tank, 4000);
        gameCenter.AchievementIncrement(RCAchievement.achievement_empty_tank, 6000);
        gameCenter.AchievementIncrement(RCAchievement.achievement_empty_tank, 1000);
        Assert.Equal(2, Regex.Matches(TestKit.Log.ToString(), "Achievement incremented status: True").Count);
    }

    // A second start pulls the leaderboards: a higher score raises the local record, a lower one
    // leaves it, and the places are kept.
    [Fact]
    public void LeaderboardPullOnlyRaisesLocalRecords()
    {
        TestKit.StartNew();
        TestKit.Do("click EULAAcceptButton");
        World(1).record = 500;
        GameManager.SaveWorldsInfo();
        Social.ReportScore(100, Scenes.LeaderboardIds[0], null);
        Social.ReportScore(2000, Scenes.LeaderboardIds[1], null);

        TestKit.Start();
        GameHost.Wait(2);
        Assert.Equal(500, World(1).record);
        Assert.Equal(2000, World(2).record);
        Assert.Equal(1, PlayerPrefsAdapter.GetWorldDistanceRank(2));
    }

    // The first sign-in's forced sync reports every record under the cap, a zero record too.
    [Fact]
    public void ForcedScoreSyncReportsRecordsUnderTheCap()
    {
        TestKit.StartNew();
        World(1).record = 59999;
        World(2).record = 80000;
        TestKit.Do("click EULAAcceptButton");
        GameHost.Wait(2);
        Assert.Equal(59999, BoardScore(1));
        Assert.Null(BoardScore(2));
        Assert.Equal(0, BoardScore(3));
    }

    [Theory]
    [InlineData(1, "1st")]
    [InlineData(2, "2nd")]
    [InlineData(3, "3rd")]
    [InlineData(11, "11th")]
    [InlineData(13, "13th")]
    [InlineData(21, "21st")]
    [InlineData(112, "112th")]
    [InlineData(9999, "9,999th")]
    [InlineData(10000, "10k+")]
    [InlineData(12500, "12.5k+")]
    [InlineData(2000000, "2M+")]
    public void PlaceInRankingHasSuffixOrShortForm(int place, string shown)
    {
        Assert.Equal(shown, RankingUpdater.PlaceInRanking(place));
    }
}
