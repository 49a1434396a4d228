using System;

/// <summary>
/// Maps an achievement of the game to its id on the platform.
/// </summary>
[Serializable]
public class AchievementsCfg
{
    public RCAchievement achievementEnum;
    public string achievementId;
}
