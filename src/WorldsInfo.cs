using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved state of every world, kept in PlayerPrefs. Worlds count from 1 (CUBUS, DESERTUM, SPHAERA).
/// </summary>
[Serializable]
public class WorldsInfo
{
    private const string PREFS_KEY = "WorldsInfo";
    private const int WORLDS_TO_BUY = 2;

    public List<WorldItemInfo> worldItemInfoList;

    public WorldsInfo()
    {
        worldItemInfoList = new List<WorldItemInfo>();
    }

    /// <summary>
    /// Default worlds: world 1 comes bought, followed by worldsToBuy worlds that are not, so 2 gives
    /// worlds 1 to 3.
    /// </summary>
    public WorldsInfo(int worldsToBuy) : this()
    {
        for (int i = 1; i <= worldsToBuy + 1; i++)
        {
            worldItemInfoList.Add(new WorldItemInfo(i, i == 1));
        }
    }

    /// <summary>
    /// Looks the world up by its ID, not by its index; null if there is none.
    /// </summary>
    public WorldItemInfo GetWorldItemInfo(int worldID)
    {
        return worldItemInfoList.Find(x => x.worldID == worldID);
    }

    /// <summary>
    /// The saved worlds, or the default ones when nothing is saved yet.
    /// </summary>
    public static WorldsInfo Load()
    {
        string save = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
        if (save == string.Empty)
        {
            return new WorldsInfo(WORLDS_TO_BUY);
        }
        return Serializer.LoadFromString<WorldsInfo>(save);
    }

    public void Save()
    {
        PlayerPrefs.SetString(PREFS_KEY, Serializer.SaveToString(this));
        PlayerPrefs.Save();
    }
}
