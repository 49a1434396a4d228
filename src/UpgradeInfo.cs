using System;

/// <summary>
/// Saved level of one upgrade of a ship.
/// </summary>
[Serializable]
public class UpgradeInfo
{
    public UpgradeEnum type;
    public int currentLevel;

    public UpgradeInfo()
    {
    }

    public UpgradeInfo(UpgradeEnum type, int currentLevel)
    {
        this.type = type;
        this.currentLevel = currentLevel;
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }
}
