using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved state of every ship and the ship selected for the next run, kept in PlayerPrefs.
/// </summary>
[Serializable]
public class ShipsInfo
{
    private const string PREFS_KEY = "ShipsInfo";

    public List<ShipItemInfo> shipItemInfoList;
    public ShipEnum selectedShip;

    public ShipsInfo()
    {
        shipItemInfoList = new List<ShipItemInfo>();
    }

    public ShipItemInfo GetShipItemInfo(ShipEnum type)
    {
        return shipItemInfoList.Find(x => x.type == type);
    }

    /// <summary>
    /// The saved ships, or, when nothing is saved yet, every ship with the first one bought and
    /// selected.
    /// </summary>
    public static ShipsInfo Load()
    {
        string save = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
        if (save != string.Empty)
        {
            return Serializer.LoadFromString<ShipsInfo>(save);
        }

        ShipsInfo shipsInfo = new ShipsInfo();
        foreach (ShipEnum ship in Enum.GetValues(typeof(ShipEnum)))
        {
            shipsInfo.shipItemInfoList.Add(new ShipItemInfo(ship, ship == ShipEnum.Starter));
        }
        shipsInfo.selectedShip = ShipEnum.Starter;
        return shipsInfo;
    }

    public void Save()
    {
        PlayerPrefs.SetString(PREFS_KEY, Serializer.SaveToString(this));
        PlayerPrefs.Save();
    }
}
