/*
 * Connects product names to store IDs and relays traffic between the game and the platform store
 * adapter. Outgoing purchase and consume requests are raised as events carrying the store ID,
 * while the adapter's callbacks land on the public callback methods, which credit coins or items
 * and re-raise events for listeners such as IAPManager. Awake adds IAPAndroidPluginAdapter to the
 * GameObject and Start picks up whatever IStoresMethod component is there, so store calls need
 * Start to have run.
 */
using System;
using UnityEngine;
using System.Linq;

[Serializable]
[RequireComponent(typeof(ProductManager))]
public class StoreItem 
{
    public string name;
    public string storeId;
    /// <summary>
    /// Units granted per sale: coins for m_storeCoins entries, item amount or levels for
    /// m_storeItems entries.
    /// </summary>
    public int amount;
}

public class ProductStoreManager : MonoBehaviour
{
    public event Action<string> OnPurchaseEvent;
    public event Action<string> OnConsumeEvent;
    public event Action OnRestoreTransactionsFinishedEvent;
    public event Action<string> OnRestoreTransactionsFailedEvent;
    public event Action<string> OnPurchaseCancelledEvent;
    public event Action<StoreTransactionInfo> OnPurchaseSuccessfulEvent;
    public event Action OnConnectedToStoreEvent;

    /// <summary>
    /// Entries named after ProductManager's consumable and non-consumable items; a sale goes to
    /// PurchasedFromStore.
    /// </summary>
    public StoreItem[] m_storeItems;
    /// <summary>
    /// Coin packs whose amount is added straight to ProductManager.Coins on a sale.
    /// </summary>
    public StoreItem[] m_storeCoins;

    IStoresMethod m_storeMethods;
    /// <summary>
    /// Time of the last connect attempt; a new reconnect happens only once more than 10 seconds
    /// have passed since it.
    /// </summary>
    float m_lastConnectionTime = 0.0f;

    void Awake()
    {
        // Reads ProductManager.instance, so ProductManager's Awake must have run first; names
        // missing from its lists are only logged.
        var allItems = ProductManager.instance.m_consumable.Concat(ProductManager.instance.m_nonConsumable).ToArray();
        foreach (var item in m_storeItems)
        {
            if(!allItems.Any(v=>v.name.Equals(item.name)))
                {
                    Debug.LogError("The product name " + item.name + " does not exists in consumable or nonconsumable list in ProductManager.cs ");
                }
        }

        
        gameObject.AddComponent<IAPAndroidPluginAdapter>();
    }

    void Start()
    {
        m_storeMethods = GetComponent(typeof(IStoresMethod)) as IStoresMethod;
    }

#region public

    /// <summary>
    /// Purchases the product.
    /// </summary>
    /// <param name="_name">Name.</param>
    public void PurchaseProduct(string _name)
    {
        if (!m_storeMethods.p_IsConnected)
        {
            // While disconnected the request is dropped and at most a reconnect is tried. Example:
            // last attempt at 3 s and a call at 12 s gives 13 < 12, false, so no reconnect; at 14
            // s it reconnects, but the purchase is not retried.
            var lastReconnect = m_lastConnectionTime + 10.0f < Time.time;
            if(lastReconnect)
                ConnectToStore();
        }
        else
        {
            // Coin packs are checked before items, so a name in both arrays buys under the coin
            // pack's store ID.
            StoreItem item = m_storeCoins.FirstOrDefault(v=>v.name.Equals(_name));
            StoreItem item2 = m_storeItems.FirstOrDefault(v=>v.name.Equals(_name));

            if(item != null && OnPurchaseEvent != null)
            {
                OnPurchaseEvent(item.storeId);
            }
            else if(item2 != null && OnPurchaseEvent != null)
            {
                OnPurchaseEvent(item2.storeId);
            }
            else
            {
                Debug.LogError("no listener registered for 'purchase' or no item named " + _name + " in ProductStoreManager");
            }
        }
    }

    public void ConsumeProduct(string sku)
    {
        if (OnConsumeEvent != null)
        {
            OnConsumeEvent(sku);
        }
    }

    /// <summary>
    /// Connects to store.
    /// </summary>
    public void ConnectToStore()
    {
        m_lastConnectionTime = Time.time;
        m_storeMethods.ConnectToStore();
    }

    /// <summary>
    /// Restores purchases.
    /// </summary>
    public void RestorePurchases()
    {
        if (!m_storeMethods.p_IsConnected)
        {
            var lastReconnect = m_lastConnectionTime + 10.0f < Time.time;
            if(lastReconnect)
                ConnectToStore();
        }
        else
        {
            m_storeMethods.RestorePurchases();
        }
    }

    public void OnRestoreTransactionsFailed(string error)
    {
        if (OnRestoreTransactionsFailedEvent != null)
        {
            OnRestoreTransactionsFailedEvent(error);
        }
    }

    public void OnRestoreTransactionsFinished()
    {
        if (OnRestoreTransactionsFinishedEvent != null)
        {
            OnRestoreTransactionsFinishedEvent();
        }
    }

    public void OnPurchaseCancelled(string message)
    {
        if (OnPurchaseCancelledEvent != null)
        {
            OnPurchaseCancelledEvent(message);
        }
    }
    
    public void OnConnectedToStore()
    {
        if (OnConnectedToStoreEvent != null)
        {
            OnConnectedToStoreEvent();
        }
    }
    
    public void OnPurchaseSuccessful(StoreTransactionInfo transactionInfo)
    {
        
        bool wasFound = false;
        // The identifier is matched against both arrays, so a store ID in both credits coins and
        // the item; the success event fires even when neither matches.
        StoreItem item = m_storeCoins.FirstOrDefault(v=>v.storeId.Equals(transactionInfo.productIdentifier));
        // first check in coins
        if(item != null)
        {
            // Setting Coins saves to PlayerPrefs and notifies CoinsUpdated listeners.
            ProductManager.instance.Coins += item.amount;
            wasFound = true;
        }


        StoreItem item2 = m_storeItems.FirstOrDefault(v=>v.storeId.Equals(transactionInfo.productIdentifier));
        // if not found check items
        if(item2 != null)
        {
            ProductManager.instance.PurchasedFromStore(item2.name, item2.amount);
            wasFound = true;
        }

        if (OnPurchaseSuccessfulEvent != null)
        {
            OnPurchaseSuccessfulEvent(transactionInfo);
        }
    }
#endregion
}
