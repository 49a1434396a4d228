/// <summary>
/// Listener of one product's status, registered through ProductManager.AddObserver.
/// </summary>
public interface IProductEvents
{
    void OnProductUpdated(ProductInfo prodInfo, E_UpdateReason reason);
    void OnPurchaseFailed(ProductInfo prodInfo, E_FailReason reason);
    void OnLeveledMaxLevelAchieved();
}
