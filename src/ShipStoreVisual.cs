using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one ship's state in the store: the buy button while it is not owned, and for each upgrade
/// its levels, the next level's price and a buy sprite when that level can be bought now.
/// </summary>
[RequireComponent(typeof(ShipStoreInteraction))]
public class ShipStoreVisual : MonoBehaviour
{
    /// <summary>
    /// Copied from ShipStoreInteraction in Awake; PadButtonShipStore reads it in Start.
    /// </summary>
    public ShipEnum shipEnum;

    public Text priceText;
    [Tooltip("Shown on an upgrade's button when its next level can be bought; PadMenuShipStore expects the name store_shipSkil_buyButton")]
    public Sprite buyUpgradeSprite;
    public Sprite disabledUpgradeSprite;

    private ShipStoreInteraction shipStoreInteraction;
    private ShipInfo shipInfo;

    void Awake()
    {
        shipStoreInteraction = GetComponent<ShipStoreInteraction>();
        shipInfo = GetComponent<ShipInfo>();
        shipEnum = shipStoreInteraction.shipEnum;
    }

    // Refreshed every frame, so coins won elsewhere change the buy sprites at once.
    void Update()
    {
        ShipItemInfo info = GameManager.ShipsInfo.GetShipItemInfo(shipEnum);

        shipStoreInteraction.buyButton.gameObject.SetActive(!info.isBought);
        priceText.text = shipStoreInteraction.priceCoins.ToString();

        foreach (Upgrade upgrade in shipInfo.upgradeList)
        {
            UpgradeInfo upgradeInfo = info.GetUpgradeInfo(upgrade.Type);
            // A ship not bought yet shows the levels it comes with.
            int level = Mathf.Max(upgradeInfo.GetCurrentLevel(), upgrade.minLevel);

            upgrade.progressBar.SetMinMax(upgrade.minLevel, upgrade.maxLevel);
            upgrade.progressBar.SetBought(level);

            upgrade.priceText.text = level < upgrade.maxLevel ? upgrade.GetPrice(level).ToString() : "MAX";

            bool canBuy = shipStoreInteraction.CanBuyUpgrade(info, upgrade, upgradeInfo);
            upgrade.buyButton.GetComponent<Image>().sprite = canBuy ? buyUpgradeSprite : disabledUpgradeSprite;
        }
    }
}
