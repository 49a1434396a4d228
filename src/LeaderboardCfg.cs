using System;

/// <summary>
/// Maps a leaderboard of the game to its id on the platform. Scores are reported under
/// leaderboardName and pulled under leaderboardId.
/// </summary>
[Serializable]
public class LeaderboardCfg
{
    public RCLeaderboard leaderboardEnum;
    public string leaderboardName;
    public string leaderboardId;
}
