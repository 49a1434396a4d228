/*
 * Keeps the product catalogue and the player's coin balance, and decides how each purchase is
 * paid. Awake builds one combined list of consumable, non-consumable and leveled items, and ids
 * are resolved by position in that order. RequestPurchase either spends coins directly through
 * ProductPurchased or forwards real-money buys to ProductStoreManager, which reports success back
 * through PurchasedFromStore. Each change of an item's amount or level is re-read into a fresh
 * ProductInfo and announced to observers registered for that product id.
 */
using System;
using System.Linq;
using UnityEngine;
using ProductModel;

public class ProductManager : MonoBehaviour
{
    private event Action<int, int> _coinsUpdated;
    public event Action<int, int> CoinsUpdated
    {
        add
        {
            _coinsUpdated += value;
            // Subscribing immediately invokes the event with (Coins, Coins), so a new listener
            // gets the current balance at once; every listener already attached is called again
            // too.
            _coinsUpdated(Coins, Coins);
        }
        remove
        {
            _coinsUpdated -= value;
        }
    }

    /// <summary>
    /// Set by the first ProductManager to wake; any later one destroys its own GameObject.
    /// </summary>
    public static ProductManager instance;

    //use editor to input parameters
    public ProductModel.Item[] m_consumable;
    public ProductModel.Item[] m_nonConsumable;
    public ProductModel.ItemLeveled[] m_leveled;

    public int Coins
    {
        get
        {
            // The balance lives in PlayerPrefs under __Coins; a missing key reads as 0.
            return  PlayerPrefs.GetInt("__Coins");
        }
        set
        {
            // The old value is read before the write so listeners receive (new, old); each set
            // saves PlayerPrefs to disk at once.
            int currentCoins = PlayerPrefs.GetInt("__Coins");
            PlayerPrefs.SetInt("__Coins",value);
            PlayerPrefs.Save();

            if(_coinsUpdated != null)
                _coinsUpdated(value, currentCoins);
        }
    }

    [HideInInspector]
    public ProductStoreManager m_productStoreManager;

    ItemBase[] m_allProductsBase;
    ProductStatusObserver m_observerAdapter;

    // debug
    [ContextMenu("Delete Prefs")]
    void DeletePrefs()
    {
        // Wipes every PlayerPrefs key, the coin balance included.
        PlayerPrefs.DeleteAll();
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        m_productStoreManager = (ProductStoreManager) GetComponent(typeof (ProductStoreManager));
        m_observerAdapter = new ProductStatusObserver();
        // Combined order is consumable, then non-consumable, then leveled; GetProductType(int)
        // relies on each item's id equalling its index here. Example: 2 consumables, 1
        // non-consumable and 3 leveled items mean ids 0-1, 2 and 3-5.
        m_allProductsBase = new ItemBase[m_consumable.Length + m_nonConsumable.Length + m_leveled.Length];

        // copy all item base to one array
        var temp = m_consumable.OfType<ProductModel.ItemBase>().ToArray();
        temp.CopyTo(m_allProductsBase, 0);
        temp = m_nonConsumable.OfType<ProductModel.ItemBase>().ToArray();
        temp.CopyTo(m_allProductsBase, m_consumable.Length);
        temp = m_leveled.OfType<ProductModel.ItemBase>().ToArray();
        temp.CopyTo(m_allProductsBase, m_consumable.Length + m_nonConsumable.Length);
    }

    void OnDestroy()
    {
        // A duplicate destroyed in Awake leaves the living instance in place.
        if (instance == this)
        {
            instance = null;
        }
    }

    #region public

    public void RequestRestore()
    {
        m_productStoreManager.RestorePurchases();
    }
    
    /// <summary>
    /// Requests purchase for some product either for real money or for coins
    /// </summary>
    /// <param name="name">Name of the item</param>
    /// <param name="currency">Currency to buy with, real money by default</param>
    /// <param name="amountByCoins">Used for only by coins products, to select level to buy</param>
    public void RequestPurchase(string name, E_Currency currency = E_Currency.Money, int amountByCoins = 0)
    {
        // A money purchase of a name outside all three lists, such as a coin pack known only to
        // the store manager's coin list, goes straight to the store with no further checks.
        if(!m_allProductsBase.Any(v=>v.name.Equals(name)) && currency == E_Currency.Money)
        {
            m_productStoreManager.PurchaseProduct(name);
            return;
        }

        if(GetProductType(name) == E_ProductType.Leveled && currency == E_Currency.Money)
        {
            Debug.LogError("Cannot buy Leveled type for real money");
            return;
        }

        ProductInfo info = GetProductInfo(name);

        // check if there is enough money
        if (currency == E_Currency.Coins && Coins < info.cost)
        {
            m_observerAdapter.NotifyPurchaseFailed(GetProductInfo(name), E_FailReason.NoMoney);
            return;
        }

        // check if high level
        switch (info.type)
        {
            case E_ProductType.Consumable:
                break;

            case E_ProductType.NonConsumable:
                Item item = m_nonConsumable.First(item1 => item1.name.Equals(name));
                // A non-consumable counts as owned once its stored Amount is above 0 and cannot be
                // bought again.
                if (item.Amount > 0)
                {
                    m_observerAdapter.NotifyPurchaseFailed(GetProductInfo(name), E_FailReason.NonConsumableAlreadyPurchased);
                    return;
                }

                break;

            case E_ProductType.Leveled:
                ItemLeveled itemLeveled = m_leveled.First(item1 => item1.name.Equals(name));
                if (itemLeveled.numberOfLevels == 0)
                {
                    Debug.LogError("Error, no costs for levels for item with id: " + itemLeveled.id);
                }
                // Blocks buying past the last level: with numberOfLevels 3 and Level 2, 2 + 1 >= 3
                // holds and the purchase fails with LeveledMax.
                if (itemLeveled.Level + 1 >= itemLeveled.numberOfLevels)
                {
                    m_observerAdapter.NotifyPurchaseFailed(GetProductInfo(name), E_FailReason.LeveledMax);
                    return;
                }
                break;
        }

        // Only coin purchases apply locally here; money purchases wait for the store manager to
        // call PurchasedFromStore.
        if(currency == E_Currency.Coins)
            ProductPurchased(info, currency, amountByCoins);
        else if(currency == E_Currency.Money)
            m_productStoreManager.PurchaseProduct(name);
    }

    ///<summary>
    /// Used by store manager to call when the purchase process was successful
    ///</summary>
    public void PurchasedFromStore(string name, int amount)
    {
        ProductInfo info = GetProductInfo(name);
        // amount comes from the matching StoreItem, so it sets how many units or levels the store
        // sale grants.
        ProductPurchased(info, E_Currency.Money, amount);
    }
    public void RequestUpdate(string name)
    {
        ProductInfo info = GetProductInfo(name);
        m_observerAdapter.NotifyProductUpdated(info, E_UpdateReason.Update);

        // Announces the maximum level when no next level remains, the same check ProductPurchased
        // makes.
        if(info.type == E_ProductType.Leveled && info.numberOfLevels <= (info.level + 1))
        {
            m_observerAdapter.NotifyLeveledMaxLevelAchieved(info);
        }

    }

    /// <summary>
    /// Returns ProductInfo based on name
    /// </summary>
    /// <param name="name">Product name.</param>
    public ProductInfo GetProductInfo(string name)
    {
        return GetProductInfo(GetIdFromName(name));
    }

    /// <summary>
    /// Observer adapter. Any object can listen to product update event
    /// </summary>
    public void AddObserver(IProductEvents observer, int id)
    {
        m_observerAdapter.AddObserver(observer, id);
    }

    /// <summary>
    /// Observer adapter to remove any object from listening to status update
    /// </summary>
    public void RemoveObserver(IProductEvents observer, int id)
    {
        m_observerAdapter.RemoveObserver(observer, id);
    }

    public int[] GetLeveledCosts(string name)
    {
        if(GetProductType(name) != E_ProductType.Leveled)
            Debug.LogError("Only leveled type allowed");

        // A wrong type is only logged; First then throws if no leveled item has the name.
        return m_leveled.First(item => item.name.Equals(name)).costs;
    }

    public void AddObserver(IProductEvents observer, string name)
    {
        AddObserver(observer, GetIdFromName(name));
    }

    public void RemoveObserver(IProductEvents observer, string name)
    {
        RemoveObserver(observer, GetIdFromName(name));
    }

    /// <summary>
    /// Get leveled levels amount
    /// </summary>
    /// <returns>The number of levels</returns>
    /// <param name="name">Leveled name</param>
    public int GetLeveledLevelsAvailable(string name)
    {

        return GetLeveledCosts(name).Length;
    }

    /// <summary>
    /// Get product type based on name
    /// </summary>
    /// <returns>The product type.</returns>
    /// <param name="name">Name.</param>
    public E_ProductType GetProductType(string name)
    {
        if (m_consumable.Any(item => item.name.Equals(name)))
            return E_ProductType.Consumable;
        if (m_nonConsumable.Any(item => item.name.Equals(name)))
            return E_ProductType.NonConsumable;
        if (m_leveled.Any(item => item.name.Equals(name)))
            return E_ProductType.Leveled;

        // An unknown name is logged and reported as NonConsumable rather than throwing.
        Debug.LogError("Bad name " + name);
        return E_ProductType.NonConsumable;
    }

    /// <summary>
    /// Get product type based on id
    /// </summary>
    /// <returns>The product type.</returns>
    /// <param name="id">Identifier.</param>
    E_ProductType GetProductType(int id)
    {
        if(id < 0 || id >= m_consumable.Length + m_nonConsumable.Length + m_leveled.Length)
            Debug.LogError("Bad id " + id);

        // Classifies purely by position: below the consumable count is Consumable, then the
        // non-consumable range, then the leveled range. Example with counts 2, 1, 3: id 2 is
        // NonConsumable, id 4 is Leveled, and id 6 is logged as bad and returned as Leveled.
        if (id < m_consumable.Length)
            return E_ProductType.Consumable;
        else if (id < m_consumable.Length + m_nonConsumable.Length && m_nonConsumable.Length > 0)
            return E_ProductType.NonConsumable;
        else if (id < m_consumable.Length + m_nonConsumable.Length + m_leveled.Length && m_leveled.Length > 0)
            return E_ProductType.Leveled;

        Debug.LogError("Bad id " + id);
        return E_ProductType.Leveled;
    }

    /// <summary>
    /// Get id from name of the product
    /// </summary>
    /// <returns>The identifier.</returns>
    /// <param name="name">Name.</param>
    int GetIdFromName(string name)
    {
        if(!m_allProductsBase.Any(cl => name.Equals(cl.name)))
        {
            // An unknown name is logged and resolves to id 0, so later lookups act on the product
            // with id 0.
            Debug.LogError("There is no product with name " + name);
            return 0;
        }

        return m_allProductsBase.First(cl => name.Equals(cl.name)).id;
    }

    /// <summary>
    /// Get the product info.
    /// </summary>
    /// <returns>The product info.</returns>
    /// <param name="id">Identifier.</param>
    ProductInfo GetProductInfo(int id)
    {
        ProductInfo prodInfo = new ProductInfo();
        ItemBase product = null;

        // The type comes from the id's position, and the item is then found by its id field inside
        // that one array, so an id that doesn't match its position makes First throw.
        prodInfo.type = GetProductType(id);

        // every item decided after product type
        switch (prodInfo.type)
        {
        case E_ProductType.Consumable:
            product = m_consumable.First(item => item.id == id);
            prodInfo.amount = ((Item)product).Amount;
            prodInfo.cost = ((Item)product).cost;

            break;
            
        case E_ProductType.NonConsumable:
            product = m_nonConsumable.First(item => item.id == id);
            prodInfo.cost = ((Item)product).cost;
            prodInfo.amount = ((Item)product).Amount;
            break;
            
        case E_ProductType.Leveled:
            product = m_leveled.First(item => item.id == id);
            var temp = (ItemLeveled)product;
            prodInfo.level = temp.Level;

            if(temp.numberOfLevels == 0)
            {
                Debug.LogError("Error, no costs for levels for item with id: " + product.id);
            }
            // cost is the price of the next level, or -10 once no next level exists. Example:
            // costs {0, 50, 120} with numberOfLevels 3: Level 1 gives cost 120, Level 2 gives -10.
            if (temp.numberOfLevels <= temp.Level + 1)
                prodInfo.cost = -10;
            else
                prodInfo.cost = temp.costs[temp.Level + 1];

            // modifier is filled from costs at the current level, not from the modifiers array.
            prodInfo.modifier = temp.costs[temp.Level];
            prodInfo.numberOfLevels = temp.numberOfLevels;
                
            break;
        }

        prodInfo.id = product.id;
        prodInfo.name = product.name;
        prodInfo.description = product.description;

        return prodInfo;
    }

    private void ProductPurchased(ProductInfo p, E_Currency currency, int amount)
    {
        IAPManager.DebugLog("Product purchased: "+p.name+" amount:"+amount+" currency "+ currency.ToString() + " type " + p.type.ToString());

        // deduct money
        if (currency == E_Currency.Coins)
            Coins -= p.cost;

        // change data in the source
        if (p.type == E_ProductType.Leveled)
        {
            // amount is added as given, so a leveled item rises by that many levels and an amount
            // of 0 leaves it unchanged.
            ItemLeveled item = m_leveled.First(item1 => item1.id.Equals(p.id));
            item.Level += amount;
        }
        else
        {
            // Consumables are searched before non-consumables, and the first item with the id
            // receives the amount.
            Item item = m_consumable.Concat(m_nonConsumable).First(item1 => item1.id.Equals(p.id));
            item.Amount += amount;
        }

        // Re-reads the product so observers see the updated amount, level and next cost instead of
        // the values from before the purchase.
        p = GetProductInfo(p.id);

        if(currency == E_Currency.Coins)
            m_observerAdapter.NotifyProductUpdated(p, E_UpdateReason.BoughtCoins);
        else
            m_observerAdapter.NotifyProductUpdated(p, E_UpdateReason.BoughtMoney);

        if (p.type == E_ProductType.Leveled)
        {
            ItemLeveled item = m_leveled.First(item1 => item1.id.Equals(p.id));
            if (item.numberOfLevels <= item.Level + 1)
                m_observerAdapter.NotifyLeveledMaxLevelAchieved(GetProductInfo(p.id));

        }
    }
    #endregion
}
