/// <summary>
/// Two currencies, matching the BoughtMoney and BoughtCoins reasons of E_UpdateReason.
/// </summary>
public enum E_Currency
{
    Money,
    Coins
}
