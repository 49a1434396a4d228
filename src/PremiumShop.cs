using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin-pack shop screen: shows the player's coins and the popup that answers a purchase.
/// </summary>
public class PremiumShop : MonoBehaviour
{
    public enum PremiumShopPopups
    {
        Successful,
        Cancel,
        Error
    }

    public Text coinsText;

    public GameObject successfulPopup;
    public GameObject cancelPopup;
    public GameObject errorPopup;

    void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Shows the popup asked for and hides the other two.
    /// </summary>
    public void ShopPopup(PremiumShopPopups popup)
    {
        successfulPopup.SetActive(popup == PremiumShopPopups.Successful);
        cancelPopup.SetActive(popup == PremiumShopPopups.Cancel);
        errorPopup.SetActive(popup == PremiumShopPopups.Error);
    }

    public void Refresh()
    {
        coinsText.text = GameManager.TotalCredits.ToString();
    }
}
