using System;
using System.Collections.Generic;

/// <summary>
/// Saved state of one ship: bought or not, and the level of each upgrade.
/// </summary>
[Serializable]
public class ShipItemInfo
{
    public ShipEnum type;
    public bool isBought;
    public List<UpgradeInfo> upgradeInfoList;

    public ShipItemInfo()
    {
        upgradeInfoList = new List<UpgradeInfo>();
    }

    /// <summary>
    /// Every upgrade kind starts at level 0.
    /// </summary>
    public ShipItemInfo(ShipEnum type, bool isBought) : this()
    {
        this.type = type;
        this.isBought = isBought;

        foreach (UpgradeEnum upgrade in Enum.GetValues(typeof(UpgradeEnum)))
        {
            upgradeInfoList.Add(new UpgradeInfo(upgrade, 0));
        }
    }

    public UpgradeInfo GetUpgradeInfo(UpgradeEnum upgrade)
    {
        return upgradeInfoList.Find(x => x.type == upgrade);
    }
}
