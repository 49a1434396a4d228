using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ship store as a whole: its ships, and the ship used by the player. Put it on an object that
/// is active from the scene's start, so Start gives the player the saved ship.
/// </summary>
public class ShipStoreManager : MonoBehaviour
{
    [Tooltip("The store's scroll (ContentScroll); its children are the ships")]
    public RoundedScroll roundedScroll;
    [Tooltip("The store's screen, closed when the store is left")]
    public GameObject storeScreen;

    private List<ShipStoreInteraction> shipList;

    void Awake()
    {
        shipList = new List<ShipStoreInteraction>(roundedScroll.GetComponentsInChildren<ShipStoreInteraction>(true));
    }

    void Start()
    {
        ApplySelectedShip();
    }

    public int GetShipsQuantity()
    {
        return shipList.Count;
    }

    /// <summary>
    /// Leaving the store (its screen closes; the caller opens the next one): the centred ship
    /// becomes the selected one if it is owned, otherwise the last selected ship stays. Either way
    /// the selected ship's model and upgrade levels are applied, so upgrades bought during this
    /// visit reach the next run.
    /// </summary>
    public void OnShopExitConfirmed()
    {
        ShipEnum centred = roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum;

        if (GameManager.ShipsInfo.GetShipItemInfo(centred).isBought)
        {
            GameManager.ShipsInfo.selectedShip = centred;
            GameManager.SaveShipsInfo();
        }

        ApplySelectedShip();
        storeScreen.SetActive(false);
    }

    /// <summary>
    /// The selected ship's model goes to the player and its upgrade levels to the multipliers.
    /// </summary>
    private void ApplySelectedShip()
    {
        ShipEnum selected = GameManager.ShipsInfo.selectedShip;
        ShipStoreInteraction ship = shipList.Find(x => x.shipEnum == selected);

        GameManager.Player.SetShipModel(ship.shipPrefab);
        PowerupManager.SetAdapter(new UpgradeToMultiplierAdapter(GameManager.ShipsInfo.GetShipItemInfo(selected).upgradeInfoList));
    }
}
