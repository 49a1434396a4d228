using System;

/// <summary>
/// Saved state of one world: bought or not, and the player's record distance in it.
/// </summary>
[Serializable]
public class WorldItemInfo
{
    public int worldID;
    public bool isBought;
    public int record;

    public WorldItemInfo()
    {
    }

    public WorldItemInfo(int worldID, bool isBought)
    {
        this.worldID = worldID;
        this.isBought = isBought;
    }
}
