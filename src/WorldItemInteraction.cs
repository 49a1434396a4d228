using UnityEngine;

/// <summary>
/// One world of the world select scroll (a child of ShopScroll's content). The object's name is the
/// world's name, shown by BuyButtonsVisual for the next world.
/// </summary>
public class WorldItemInteraction : MonoBehaviour
{
    [Tooltip("1 CUBUS, 2 DESERTUM, 3 SPHAERA")]
    public int worldID;
    public int priceCoins;
    [Tooltip("Record in the previous world that wins this world without coins")]
    public int distanceToWin;

    /// <summary>
    /// A world stays locked, neither bought nor won, until the world before it is bought.
    /// </summary>
    public bool locked
    {
        get { return worldID > 1 && !GameManager.WorldsInfo.GetWorldItemInfo(worldID - 1).isBought; }
    }

    /// <summary>
    /// True when the previous world's record has reached distanceToWin.
    /// </summary>
    public bool IsWonByDistance()
    {
        return worldID > 1 && GameManager.WorldsInfo.GetWorldItemInfo(worldID - 1).record >= distanceToWin;
    }

    /// <summary>
    /// A tap on the centred world: a bought world starts a run there.
    /// </summary>
    public void Clicked()
    {
        if (GameManager.WorldsInfo.GetWorldItemInfo(worldID).isBought)
        {
            FindObjectOfType<LevelChanger>().SelectWorld(worldID);
        }
    }
}
