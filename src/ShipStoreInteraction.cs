using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ship of the store: buys the ship and its upgrade levels with coins. Sits on the ship's item,
/// a child of ContentScroll, with ShipInfo and ShipStoreVisual.
/// </summary>
[RequireComponent(typeof(ShipInfo))]
public class ShipStoreInteraction : MonoBehaviour
{
    public ShipEnum shipEnum;
    public int priceCoins;
    [Tooltip("Model used by the player when this ship is selected")]
    public GameObject shipPrefab;
    public Button buyButton;
    [Tooltip("The banner and particles shown after the ship is bought")]
    public RewardInfo rewardInfo;
    public MyParticles rewardParticles;

    private ShipInfo shipInfo;

    void Awake()
    {
        shipInfo = GetComponent<ShipInfo>();

        buyButton.onClick.AddListener(BuyShip);
        foreach (Upgrade upgrade in shipInfo.upgradeList)
        {
            UpgradeEnum type = upgrade.Type;
            upgrade.buyButton.onClick.AddListener(() => BuyUpgrade(type));
        }
    }

    /// <summary>
    /// Refused when the ship is owned or coins are short. A bought ship's upgrades start at their
    /// minLevel.
    /// </summary>
    public void BuyShip()
    {
        ShipItemInfo info = GameManager.ShipsInfo.GetShipItemInfo(shipEnum);
        if (info.isBought || priceCoins > GameManager.TotalCredits)
        {
            return;
        }

        GameManager.TotalCredits -= priceCoins;
        info.isBought = true;

        foreach (Upgrade upgrade in shipInfo.upgradeList)
        {
            UpgradeInfo upgradeInfo = info.GetUpgradeInfo(upgrade.Type);
            upgradeInfo.currentLevel = Mathf.Max(upgradeInfo.currentLevel, upgrade.minLevel);
        }

        GameManager.SaveShipsInfo();
        rewardInfo.StartRewardInfo("Ship");
        rewardParticles.StartParticles(MyParticles.particleEnum.ship, 10);
    }

    /// <summary>
    /// Buys one level. Refused for a ship not owned, at the upgrade's maxLevel, or when coins are
    /// short.
    /// </summary>
    public void BuyUpgrade(UpgradeEnum type)
    {
        ShipItemInfo info = GameManager.ShipsInfo.GetShipItemInfo(shipEnum);
        Upgrade upgrade = shipInfo.GetUpgrade(type);
        UpgradeInfo upgradeInfo = info.GetUpgradeInfo(type);

        if (!CanBuyUpgrade(info, upgrade, upgradeInfo))
        {
            return;
        }

        GameManager.TotalCredits -= upgrade.GetPrice(upgradeInfo.currentLevel);
        upgradeInfo.currentLevel++;
        GameManager.SaveShipsInfo();
    }

    public bool CanBuyUpgrade(ShipItemInfo info, Upgrade upgrade, UpgradeInfo upgradeInfo)
    {
        return info.isBought && upgradeInfo.currentLevel < upgrade.maxLevel
            && upgrade.GetPrice(upgradeInfo.currentLevel) <= GameManager.TotalCredits;
    }
}
