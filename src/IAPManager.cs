/*
 * Bridges the store layer and the premium shop UI for coin packs. Shop buttons turn a pack enum
 * into a product name through ProductDatabase and ask ProductManager for a real-money purchase of
 * it. Store results come back as ProductStoreManager events: a connection triggers a restore, a
 * cancel or a reported failure shows a popup, and a success credits the pack, consumes it, logs
 * analytics and plays the reward feedback. Every store call goes through ProductManager.instance,
 * so that singleton and its store manager must exist before this component wakes or is enabled.
 */
using UnityEngine;
using SelbeDor.MicroAnalytics;

public class IAPManager : MonoBehaviour, IProductEvents
{
    /// <summary>
    /// Gates DebugLog output; ProductManager also logs purchases through DebugLog, so this one flag
    /// silences both.
    /// </summary>
    public static bool isDebugMode = true;

    [SerializeField]
    private AdAdapter adAdapter;

    [SerializeField]
    private PremiumShop premiumShop;

    [SerializeField]
    private ProductDatabase productDatabase;

    [SerializeField]
    private RewardInfo rewardInfo;

    [SerializeField]
    private MyParticles rewardParticles;

    private void Awake()
    {
        // Any change of sign-in state, in or out, reconnects to the store; the isLoggedIn value
        // itself is not read.
        RankingCloudAdapter.OnAuthenticationChanged += (isLoggedIn) =>
        {
            ProductManager.instance.m_productStoreManager.ConnectToStore();
        };
    }

    private void OnEnable()
    {
        // Add listeners
        ProductManager.instance.m_productStoreManager.OnConnectedToStoreEvent += OnConnectedToStore;
        ProductManager.instance.m_productStoreManager.OnPurchaseCancelledEvent += OnPurchaseCancelled;
        ProductManager.instance.m_productStoreManager.OnPurchaseSuccessfulEvent += OnPurchaseSuccessful;
        ProductManager.instance.m_productStoreManager.OnRestoreTransactionsFinishedEvent += OnRestoreTransactionsFinished;
    }

    private void OnDisable()
    {
        // Remove listeners
        ProductManager.instance.m_productStoreManager.OnConnectedToStoreEvent -= OnConnectedToStore;
        ProductManager.instance.m_productStoreManager.OnPurchaseCancelledEvent -= OnPurchaseCancelled;
        ProductManager.instance.m_productStoreManager.OnRestoreTransactionsFinishedEvent -= OnRestoreTransactionsFinished;
    }

    private void OnConnectedToStore()
    {
        DebugLog("OnConnectedToStore");
        // Restoring right after connecting lets the store report earlier purchases; RequestRestore
        // only reaches the store while it reports a connection.
        ProductManager.instance.RequestRestore();
    }

    private void OnRestoreTransactionsFinished()
    {
        DebugLog("OnRestoreTransactionsFinished");
    }
    
    private void OnPurchaseCancelled(string reason)
    {
        DebugLog("OnPurchaseCancelled: " + reason);
        premiumShop.ShopPopup(PremiumShop.PremiumShopPopups.Cancel);
    }

    public void OnProductUpdated(ProductInfo prodInfo, E_UpdateReason reason)
    {
        DebugLog("OnProductUpdated: " + prodInfo.name);
    }

    public void OnPurchaseSuccessful(StoreTransactionInfo storeTransactionInfo)
    {
        Debug.Log("UNITYXXX Purchase succesfull1");
        DebugLog("OnPurchaseSuccessful productIdentifier:" + storeTransactionInfo.productIdentifier);
        DebugLog("OnPurchaseSuccessful transactionIdentifier:" + storeTransactionInfo.transactionIdentifier);

        // Credits the pack's coins to GameManager.TotalCredits first; an unknown product
        // identifier is ignored here, but the name and price lookups below need it to match a
        // configured pack or they throw on the missing entry.
        productDatabase.OnProductBuy(storeTransactionInfo.productIdentifier);
        premiumShop.Refresh();

        string itemName = productDatabase.getFullName(storeTransactionInfo.productIdentifier);
        double price = productDatabase.getPrice(storeTransactionInfo.productIdentifier);

        // Raises the store manager's consume event with the product identifier, for the store
        // adapter to handle.
        ProductManager.instance.m_productStoreManager.ConsumeProduct(storeTransactionInfo.productIdentifier);

        // Both analytics calls use the transaction identifier as the transaction key and record a
        // quantity of 1, with the category fixed as CoinsPacks.
        GoogleAnalyticsV4.instance.LogItem(storeTransactionInfo.transactionIdentifier, itemName, storeTransactionInfo.productIdentifier, "CoinPacks", price, 1);
        MicroAnalytics.LogEvent(storeTransactionInfo.transactionIdentifier, itemName, storeTransactionInfo.productIdentifier, 1, null);
        Debug.Log("UNITYXXX Purchase succesfull2 - " + storeTransactionInfo.transactionIdentifier + "," + itemName + "," + storeTransactionInfo.productIdentifier + ",CoinPacks,"+ price+",1");

        premiumShop.ShopPopup(PremiumShop.PremiumShopPopups.Successful);
        rewardInfo.StartRewardInfo("Coins");
        // Plays the coin particle effect with a count of 10 whatever the pack size.
        rewardParticles.StartParticles(MyParticles.particleEnum.coin, 10);
    }

    public void OnPurchaseFailed(ProductInfo prodInfo, E_FailReason reason)
    {
        DebugLog("OnPurchaseFailed" + reason.ToString());
        premiumShop.ShopPopup(PremiumShop.PremiumShopPopups.Error);
    }
    
    public void OnLeveledMaxLevelAchieved()
    {
    }

    public void OnLittlePackButtonClicked()
    {
        // Packs 1 to 4 map to the little, medium, big and mega buttons; the purchase uses the
        // default money currency, and the shop refresh runs at once, before any store result
        // arrives.
        ProductManager.instance.RequestPurchase(productDatabase.getFullName(ProductDatabase.CoinsPackagesEnum.Coins_Pack_1));
        premiumShop.Refresh();
    }

    public void OnMediumPackButtonClicked()
    {
        ProductManager.instance.RequestPurchase(productDatabase.getFullName(ProductDatabase.CoinsPackagesEnum.Coins_Pack_2));
        premiumShop.Refresh();
    }

    public void OnBigPackButtonClicked()
    {
        ProductManager.instance.RequestPurchase(productDatabase.getFullName(ProductDatabase.CoinsPackagesEnum.Coins_Pack_3));
        premiumShop.Refresh();
    }

    public void OnMegaPackButtonClicked()
    {
        ProductManager.instance.RequestPurchase(productDatabase.getFullName(ProductDatabase.CoinsPackagesEnum.Coins_Pack_4));
        premiumShop.Refresh();
    }

    public static void DebugLog(string text)
    {
        if (isDebugMode == true)
            Debug.Log(text);
    }
}
