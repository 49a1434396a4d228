using System;

/// <summary>
/// A hidden achievement, to be revealed on the platform.
/// </summary>
[Serializable]
public class AchivementReveal
{
    public RCAchievement achievementEnum;
}
