/*
 * Tests of the coin shop and the product purchase flow. The first three drive the game through
 * TestKit commands on a fresh device, then check credits, the store inventory, analytics events,
 * the log and which popup is visible. The last one builds a ProductManager on its own from a
 * prefab with hand-made item tables. It watches that manager through EventLog and checks which
 * requests reach the store, the coin balance and the events reported.
 */
using System.Collections.Generic;
using ProductModel;
using SelbeDor.MicroAnalytics;
using UnityEngine;
using Xunit;

public class ShopTests
{
    private static bool Shown(string name)
    {
        // GameObject.Find returns only active objects, so a popup that is hidden or missing both
        // give false.
        GameObject popup = GameObject.Find(name);
        return popup != null && popup.activeInHierarchy;
    }

    // Signed in, a paid pack credits its coins once, is consumed, logged and answered.
    [Fact]
    public void PaidPackCreditsItsCoinsOnce()
    {
        TestKit.StartNew();
        TestKit.Do("click EULAAcceptButton", "wait 1", "click PremiumShopButton");
        AndroidInAppPurchaseManager.SetPurchasesPaid(true);
        TestKit.Do("click BigPackButton", "wait 6");

        // An exact match rather than an increase works because a new device starts at zero
        // credits, so a double credit would fail here.
        Assert.Equal(Scenes.CoinPackCoins[2], GameManager.TotalCredits);
        // The purchase must be gone from the client inventory, which shows it was consumed rather
        // than kept.
        Assert.Empty(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
        Assert.Contains(MicroAnalytics.LoggedEvents, e => e.Contains(Scenes.CoinPackNames[2]));
        Assert.Contains("hit: item", TestKit.Log.ToString());
        Assert.True(Shown("SuccessfulPopup"));
        Assert.Contains("[text] PremiumCoinsText: " + Scenes.CoinPackCoins[2], TestKit.Log.ToString());
    }

    // A second ProductManager (a scene holding one loads again) destroys itself and leaves the first.
    [Fact]
    public void UnpaidPackShowsCancelAndAddsNoCoins()
    {
        TestKit.StartNew();
        new GameObject("SecondProductManager").AddComponent<ProductManager>();
        TestKit.Do("click EULAAcceptButton", "wait 1", "click PremiumShopButton", "click LittlePackButton", "wait 1");

        Assert.True(Shown("CancelPopup"));
        Assert.False(Shown("SuccessfulPopup"));
        Assert.Equal(0, GameManager.TotalCredits);
        Assert.Contains("OnRestoreTransactionsFinished", TestKit.Log.ToString());
    }

    [Fact]
    public void PurchaseWhileNotConnectedReconnectsInstead()
    {
        TestKit.StartNew();
        // The EULA is never accepted here, unlike in the paid-pack test, so the purchase starts
        // from a session that did not go through that step.
        TestKit.Do("wait 10", "click PremiumShopButton", "click MegaPackButton", "wait 1");

        Assert.True(AndroidInAppPurchaseManager.Client.IsConnected);
        Assert.Contains("OnConnectedToStore", TestKit.Log.ToString());
        Assert.False(Shown("CancelPopup"));
        Assert.DoesNotContain("Purchase not paid", TestKit.Log.ToString());
    }

    /// <summary>
    /// Each callback is stored as the product name and reason, so the test can compare the exact
    /// sequence.
    /// </summary>
    private class EventLog : IProductEvents
    {
        public readonly List<string> events = new List<string>();

        public void OnProductUpdated(ProductInfo prodInfo, E_UpdateReason reason)
        {
            events.Add(prodInfo.name + " " + reason);
        }

        public void OnPurchaseFailed(ProductInfo prodInfo, E_FailReason reason)
        {
            events.Add(prodInfo.name + " " + reason);
        }

        public void OnLeveledMaxLevelAchieved()
        {
            events.Add("max level");
        }
    }

    [Fact]
    public void RequestPurchaseRefusesLeveledForMoneyAndNonConsumableTwice()
    {
        // No boot happens; the ProductManager below is the only game object under test.
        TestKit.NewDevice();
        EngineHost.Reset();
        GameObject prefab = SceneKit.Prefab("Products");
        ProductManager template = prefab.AddComponent<ProductManager>();
        template.m_consumable = new Item[0];
        template.m_nonConsumable = new[] { new Item { id = 0, name = "NoAds", cost = 100 } };
        template.m_leveled = new[] { new ItemLeveled { id = 1, name = "Magnet", costs = new[] { 0, 50, 90 }, numberOfLevels = 3 } };
        ProductStoreManager storeTemplate = prefab.AddComponent<ProductStoreManager>();
        storeTemplate.m_storeItems = new StoreItem[0];
        storeTemplate.m_storeCoins = new StoreItem[0];
        ProductManager products = Object.Instantiate(prefab).GetComponent<ProductManager>();
        int storeRequests = 0;
        products.m_productStoreManager.OnPurchaseEvent += id => storeRequests++;
        EventLog log = new EventLog();
        products.AddObserver(log, "NoAds");
        products.AddObserver(log, "Magnet");
        // Arithmetic check: NoAds costs 100, so 250 becomes 150 after exactly one charge; the
        // refused second NoAds and the Magnet request must charge nothing.
        products.Coins = 250;

        products.RequestPurchase("Magnet");
        products.RequestPurchase("NoAds", E_Currency.Coins, 1);
        products.RequestPurchase("NoAds", E_Currency.Coins, 1);

        // storeRequests counts OnPurchaseEvent, so zero means none of the three requests went to
        // the store.
        Assert.Equal(0, storeRequests);
        Assert.Equal(0, products.GetProductInfo("Magnet").level);
        Assert.Equal(new[] { "NoAds BoughtCoins", "NoAds NonConsumableAlreadyPurchased" }, log.events);
        Assert.Equal(150, products.Coins);
    }
}
