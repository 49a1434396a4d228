/// <summary>
/// One leaderboard for each of the three worlds the master achievements name.
/// </summary>
public enum RCLeaderboard
{
    CUBUS,
    DESERTUM,
    SPHAERA
}
