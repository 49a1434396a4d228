/*
 * Turns upgrade levels into values between a pickup's min and max. At construction, each level
 * becomes a fraction of the maximum level of 20, clamped to 0–1, and GetValue interpolates
 * linearly with it. Levels are read only once, so the adapter must be rebuilt to reflect new
 * upgrades.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// This class adapts the level of the upgrade (from UpgradeInfo) to the multiplier of Pickup (UpgradedValue).
/// </summary>
public class UpgradeToMultiplierAdapter
{
    private const int MAX_UPGRADE_LEVEL = 20;
    List<UpgradeWithMultiplier> multipliersByType;
    private class UpgradeWithMultiplier
    {
        public UpgradeEnum type;
        public float MultiplierValue;

        public UpgradeWithMultiplier()
        {
        }

        /// <summary>
        /// For example, level 5 gives 0.25; level 20 or above gives 1, and negative levels give 0.
        /// </summary>
        public UpgradeWithMultiplier(UpgradeEnum type, int level)
        {
            this.type = type;
            MultiplierValue = ((float)level) / MAX_UPGRADE_LEVEL;
            MultiplierValue = Mathf.Clamp(MultiplierValue, 0, 1);
        }

    }


    float coinChanceMultiplier;
    float coinNumberMultiplier;
    float pickupMagnetSizeMultiplier;
    float energyStorageMultiplier;

    public UpgradeToMultiplierAdapter()
    {
        multipliersByType = new List<UpgradeWithMultiplier>();
    }

    public UpgradeToMultiplierAdapter(List<UpgradeInfo> upgradesList)
    {
        multipliersByType = new List<UpgradeWithMultiplier>();
        fillList(upgradesList);
    }

    /// <summary>
    /// A type with no entry gives 0, so GetValue then returns minValue.
    /// </summary>
    public float GetMultiplier(UpgradeEnum type)
    {
        UpgradeWithMultiplier u1 = multipliersByType.Find(x => x.type == type);
        if (u1 != null)
        {
            return u1.MultiplierValue;
        }
        return 0;
    }

    /// <summary>
    /// For example, multiplier 0.25 with min 2 and max 6 gives a range of 4 and a value of 1, so
    /// the result is 3.
    /// </summary>
    public float GetValue(UpgradeEnum type, float minValue, float maxValue)
    {
        float multiplier = GetMultiplier(type);
        float range = maxValue - minValue;
        float value = multiplier * range;
        return (minValue + value);
    }

    /// <summary>
    /// Duplicate types are all added, but Find only ever returns the first.
    /// </summary>
    private void fillList(List<UpgradeInfo> list)
    {
        foreach (UpgradeInfo info in list)
        {
            multipliersByType.Add(new UpgradeWithMultiplier(info.type, info.GetCurrentLevel()));
        }
    }

}
