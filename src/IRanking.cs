/// <summary>
/// Leaderboards and achievements of the signed-in player. Results come back as messages to
/// RankingCloudAdapter (LoginStateChanged, PlayerScoreUpdated, SynchronizeScore, ...).
/// </summary>
public interface IRanking
{
    bool p_IsAuthenticated { get; }
    bool p_WasLoggedIn { get; }

    void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg, AchivementReveal[] hiddenAchievements);
    void Login();
    RankingData? GetRankingData(RCLeaderboard leaderboard);
    void ReportScore(RCLeaderboard leaderboard, long score);
    void ShowLeaderboards(RCLeaderboard leaderboard);
    void AchievementUnlock(RCAchievement achievement);
    void CheckAchievementNeedReveal();
}
