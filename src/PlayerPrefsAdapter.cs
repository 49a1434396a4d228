using UnityEngine;

/// <summary>
/// Typed access to the values kept in PlayerPrefs: the chosen language and each world's
/// leaderboard place (0 when none is known).
/// </summary>
public static class PlayerPrefsAdapter
{
    private const string LANGUAGE = "Language";
    private const string WORLD_DISTANCE_RANK = "WorldDistanceRank_";

    /// <summary>
    /// An index of LanguageManager.Language; 0 (EN) until one is chosen.
    /// </summary>
    public static int Language
    {
        get
        {
            return PlayerPrefs.GetInt(LANGUAGE, 0);
        }
        set
        {
            PlayerPrefs.SetInt(LANGUAGE, value);
            PlayerPrefs.Save();
        }
    }

    public static int GetWorldDistanceRank(int worldID)
    {
        return PlayerPrefs.GetInt(WORLD_DISTANCE_RANK + worldID, 0);
    }

    public static void SetWorldDistanceRank(int worldID, int rank)
    {
        PlayerPrefs.SetInt(WORLD_DISTANCE_RANK + worldID, rank);
        PlayerPrefs.Save();
    }
}
