/// <summary>
/// Why IProductEvents.OnProductUpdated was raised for a product, passed along with it.
/// </summary>
public enum E_UpdateReason
{
    Update,
    BoughtCoins,
    BoughtMoney
}
