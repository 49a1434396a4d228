using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// World select: finds its worlds among its children, buys the centred one with coins (the coin
/// button of BuyButtonsVisual), and gives a world free once the previous world's record reaches its
/// distance.
/// </summary>
public class WorldSelectManager : MonoBehaviour
{
    [Tooltip("The banner and particles shown after a world is bought")]
    public RewardInfo rewardInfo;
    public MyParticles rewardParticles;

    private List<WorldItemInteraction> worldItemInteractionList;
    private ShopScroll shopScroll;

    void Awake()
    {
        worldItemInteractionList = new List<WorldItemInteraction>(GetComponentsInChildren<WorldItemInteraction>(true));
        worldItemInteractionList.Sort((a, b) => a.worldID.CompareTo(b.worldID));
        shopScroll = FindObjectOfType<ShopScroll>();
    }

    void Update()
    {
        UnlockByDistance();
    }

    public WorldItemInteraction GetWorldItemInteraction(int worldID)
    {
        return worldItemInteractionList.Find(x => x.worldID == worldID);
    }

    /// <summary>
    /// The coin button's click: buys the world at the scroll's centre.
    /// </summary>
    public void OnBuyCoinsPressed()
    {
        BuyWithCoins(shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>().worldID);
    }

    /// <summary>
    /// Refused for a bought or locked world and when coins are short; a price equal to the coins is
    /// affordable.
    /// </summary>
    public void BuyWithCoins(int worldID)
    {
        WorldItemInfo info = GameManager.WorldsInfo.GetWorldItemInfo(worldID);
        WorldItemInteraction item = GetWorldItemInteraction(worldID);

        if (info.isBought || item.locked || item.priceCoins > GameManager.TotalCredits)
        {
            return;
        }

        GameManager.TotalCredits -= item.priceCoins;
        info.isBought = true;
        GameManager.SaveWorldsInfo();
        rewardInfo.StartRewardInfo("World");
        rewardParticles.StartParticles(MyParticles.particleEnum.world, 10);
    }

    /// <summary>
    /// Worlds are checked in order, so winning one can unlock the next in the same pass.
    /// </summary>
    private void UnlockByDistance()
    {
        bool changed = false;
        foreach (WorldItemInteraction item in worldItemInteractionList)
        {
            WorldItemInfo info = GameManager.WorldsInfo.GetWorldItemInfo(item.worldID);
            if (!info.isBought && !item.locked && item.IsWonByDistance())
            {
                info.isBought = true;
                changed = true;
            }
        }

        if (changed)
        {
            GameManager.SaveWorldsInfo();
        }
    }
}
