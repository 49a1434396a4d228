/// <summary>
/// Achievement identifiers: five racer tiers, a master achievement for each RCLeaderboard world,
/// and two single feats.
/// </summary>
public enum RCAchievement
{
    achievement_1k_racer,
    achievement_2k_racer,
    achievement_4k_racer,
    achievement_10k_racer,
    achievement_20k_racer,
    achievement_cubus_master,
    achievement_desertum_master,
    achievement_sphaera_master,
    achievement_empty_tank,
    achievement_booster_frenzy
}
