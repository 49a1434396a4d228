/*
 * Builds the premium coin shop into the main scene. Four parallel pack arrays feed two places: the
 * ProductManager and ProductStoreManager item lists, and, through reflection, ProductDatabase's
 * private pack list. The order of construction is store objects first, then the shop screen with
 * PremiumShop and its three result popups, then IAPManager. IAPManager's private fields are filled
 * by name with the ad adapter, the shop and the database. Four pack buttons call IAPManager's
 * click handlers, and menu and back buttons open and close the shop screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ProductModel;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The premium coin shop (in-app purchases through the billing stand-in).
public static partial class Scenes
{
    /// <summary>
    /// These four arrays are parallel: index i in each describes the same pack, so index 1 is
    /// "Medium Coins Pack", "coins_pack_medium", 3500 coins and 2.99. Their lengths and order must
    /// match ProductDatabase.CoinsPackagesEnum, because CoinPacks casts i to it.
    /// </summary>
    public static readonly string[] CoinPackNames = { "Little Coins Pack", "Medium Coins Pack", "Big Coins Pack", "Mega Coins Pack" };
    public static readonly string[] CoinPackStoreIds = { "coins_pack_little", "coins_pack_medium", "coins_pack_big", "coins_pack_mega" };
    public static readonly int[] CoinPackCoins = { 1000, 3500, 8000, 20000 };
    private static readonly float[] CoinPackPrices = { 0.99f, 2.99f, 5.99f, 12.99f };

    static partial void BuildShop(MainScene s)
    {
        // The store objects come before IAPManager: its OnEnable asks ProductManager.instance.
        GameObject store = Obj("ProductManager");
        ProductManager products = store.AddComponent<ProductManager>();
        ProductStoreManager storeManager = store.AddComponent<ProductStoreManager>();
        // Both lists are sized from CoinPackNames, and each pack's consumable Item takes its array
        // index as id.
        products.m_consumable = new Item[CoinPackNames.Length];
        storeManager.m_storeItems = new StoreItem[CoinPackNames.Length];
        for (int i = 0; i < CoinPackNames.Length; i++)
        {
            products.m_consumable[i] = new Item { id = i, name = CoinPackNames[i], description = CoinPackCoins[i] + " coins" };
            storeManager.m_storeItems[i] = new StoreItem { name = CoinPackNames[i], storeId = CoinPackStoreIds[i], amount = 1 };
        }
        // The other item kinds get empty arrays rather than none.
        products.m_nonConsumable = new Item[0];
        products.m_leveled = new ItemLeveled[0];
        storeManager.m_storeCoins = new StoreItem[0];

        GameObject shopScreen = Screen("PremiumShopScreen", s.canvas, false);
        PremiumShop shop = shopScreen.AddComponent<PremiumShop>();
        shop.coinsText = Label("PremiumCoinsText", shopScreen);
        shop.successfulPopup = Popup("SuccessfulPopup", shopScreen, "Purchase successful!");
        shop.cancelPopup = Popup("CancelPopup", shopScreen, "Purchase cancelled");
        shop.errorPopup = Popup("ErrorPopup", shopScreen, "Purchase failed");

        GameObject iapObject = Obj("IAPManager");
        ProductDatabase database = iapObject.AddComponent<ProductDatabase>();
        // The database's coinsPackages field receives the reflected list that CoinPacks builds.
        database.Set("coinsPackages", CoinPacks());
        IAPManager iap = iapObject.AddComponent<IAPManager>();
        // FindObjectOfType returns whatever AdAdapter is in the scene at this point, or null if
        // none is.
        iap.Set("adAdapter", UnityEngine.Object.FindObjectOfType<AdAdapter>())
            .Set("premiumShop", shop)
            .Set("productDatabase", database);

        // The pack buttons take touches only: a pad hides them.
        GameObject packs = UIObj("PackButtons", shopScreen);
        Button("LittlePackButton", packs, iap.OnLittlePackButtonClicked);
        Button("MediumPackButton", packs, iap.OnMediumPackButtonClicked);
        Button("BigPackButton", packs, iap.OnBigPackButtonClicked);
        Button("MegaPackButton", packs, iap.OnMegaPackButtonClicked);
        shopScreen.AddComponent<PremiumShopDeactivator>().objectsToDeactivate = new[] { packs };

        Button("PremiumShopButton", s.menuScreen, () => shopScreen.SetActive(true));
        Button("PremiumShopBackButton", shopScreen, () => shopScreen.SetActive(false));
    }

    /// <summary>
    /// Each popup is a sub-screen of the shop holding its message and an OK button that hides the
    /// popup again.
    /// </summary>
    private static GameObject Popup(string name, GameObject shopScreen, string message)
    {
        GameObject popup = Screen(name, shopScreen, false);
        Label(name + "Text", popup, message);
        Button(name + "OkButton", popup, () => popup.SetActive(false));
        return popup;
    }

    // ProductDatabase's pack class is private to it: the inspector fills it, here reflection does.
    private static IList CoinPacks()
    {
        // GetNestedType with NonPublic reaches the private class, and CreateInstance(type, true)
        // below allows its non-public constructor.
        Type packType = typeof(ProductDatabase).GetNestedType("CoinsPack", BindingFlags.NonPublic);
        // MakeGenericType builds a List of the nested class, so the list has the exact type the
        // private field declares.
        IList packs = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(packType));
        for (int i = 0; i < CoinPackNames.Length; i++)
        {
            object pack = Activator.CreateInstance(packType, true);
            // The cast relies on enum values 0 to 3 following the pack array order.
            pack.Set("type", (ProductDatabase.CoinsPackagesEnum)i)
                .Set("name", CoinPackNames[i])
                .Set("storeID", CoinPackStoreIds[i])
                .Set("coinsAmount", CoinPackCoins[i])
                .Set("price", CoinPackPrices[i]);
            packs.Add(pack);
        }
        return packs;
    }
}
