/// <summary>
/// Why a purchase failed, as passed to IProductEvents.OnPurchaseFailed for that product.
/// </summary>
public enum E_FailReason
{
    NoMoney,
    NonConsumableAlreadyPurchased,
    LeveledMax
}
