/*
 * Scans upgradeList in order and returns the first upgrade of the requested type, or null when
 * none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShipInfo : MonoBehaviour
{
    public List<Upgrade> upgradeList;

    public Upgrade GetUpgrade(UpgradeEnum type)
    {
        foreach (Upgrade t in upgradeList)
        {
            if (t.Type == type)
            {
                return t;
            }
        }
        return null;
    }
}
