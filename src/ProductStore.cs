/*
 * Connects ProductStoreManager to the platform billing plugins through one small interface, with
 * an Android adapter, an iOS adapter and a dummy that only logs. Each real adapter lives on the
 * same object as ProductStoreManager and listens to its purchase requests. It forwards those
 * requests to the store client and turns the plugin's callbacks into ProductStoreManager calls for
 * success, cancellation, connection and restore. Product ids come from the manager's store items
 * and are registered with the client up front.
 */
using UnityEngine;
using SA.Android.DialogNative;


/// <summary>
/// The platform-neutral surface for checking the connection, connecting and restoring purchases.
/// </summary>
public interface IStoresMethod{
	
	bool p_IsConnected{
		get;
		
	}

	void RestorePurchases();
	void ConnectToStore();

	
}
////////////////////
public class IAPAndroidPluginAdapter : MonoBehaviour, IStoresMethod {




    /// <summary>
    /// Time of the last reconnect attempt, used so that purchase requests trigger at most one
    /// reconnect per 60 seconds.
    /// </summary>
    private float m_lastConnectTime;
    ProductStoreManager m_storeManager;

    /// <summary>
    /// A restore needs product details first, so these flags let RestorePurchases wait until
    /// OnRetrieveProductsFinished has succeeded.
    /// </summary>
    bool m_productsRestoringInitialized = false;
    bool m_requestRestoreProducts = false;

    public bool p_IsConnected {
        get {
            return AndroidInAppPurchaseManager.Instance.IsConnected;
        }
    }

	/// <summary>
	/// Requires ProductStoreManager on the same object. A purchase made while disconnected starts a
	/// reconnect instead, and that request itself is not sent. If the last attempt was within 60
	/// seconds, the purchase goes straight to the client even while disconnected.
	/// </summary>
	void Awake () {
        m_lastConnectTime = Time.time;
        m_storeManager = GetComponent<ProductStoreManager>();
        m_storeManager.OnPurchaseEvent += (s) => {
            if (!p_IsConnected && m_lastConnectTime + 60 < Time.time) {
                ConnectToStore();
                m_lastConnectTime = Time.time;
            }
            else
                AndroidInAppPurchaseManager.Client.Purchase(s);
        };
        m_storeManager.OnConsumeEvent += (sku) => {
            AndroidInAppPurchaseManager.Client.Consume(sku);
            Debug.Log("consuming");
        };
        // These plugin events are static. The setup and retrieve handlers remove themselves on
        // their first call, so each fires only once per adapter.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
        AndroidInAppPurchaseManager.ActionProductPurchased += ProductPurchased;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
    }

    /// <summary>
    /// Registers every store item id with the client; this runs in Start, after Awake has fetched
    /// the manager.
    /// </summary>
    void Start()
    {
        foreach (StoreItem act in m_storeManager.m_storeItems)
        {
            AndroidInAppPurchaseManager.Client.AddProduct(act.storeId);
        }
    }


    public void ConnectToStore() {
        AndroidInAppPurchaseManager.Client.Connect();
    }
    /// <summary>
    /// Before product details arrive, a restore is only flagged and later runs from
    /// OnRetrieveProductsFinished; after that, it runs at once.
    /// </summary>
    public void RestorePurchases(){
         if(m_productsRestoringInitialized == false) {
            m_requestRestoreProducts = true;
        } else {
            DoRestorePurchases();
        }
    }


	void ProductPurchased(BillingResult billResult){
        // A response of 0 counts as success. The plugin purchase is mapped into
        // StoreTransactionInfo, with the signature as the receipt and the token as the transaction
        // id. Any other code reports a cancellation with the plugin's message.
        if (billResult.Response == 0) {
            StoreTransactionInfo info = new StoreTransactionInfo();
            info.base64EncodedTransactionReceipt = billResult.Purchase.Signature;
            info.productIdentifier = billResult.Purchase.SKU;
            info.transactionIdentifier = billResult.Purchase.Token;
            IAPManager.DebugLog(info.productIdentifier);
	        m_storeManager.OnPurchaseSuccessful(info);
		}else{
	        m_storeManager.OnPurchaseCancelled(billResult.Message);
			IAPManager.DebugLog("Purchase fail" + billResult.Response);
		}
    }
	/// <summary>
	/// Runs once. A successful setup requests product details, which arrive in
	/// OnRetrieveProductsFinished, and tells the manager the store is connected. A failed setup
	/// also unsubscribes, so a later ConnectToStore does not reach this handler.
	/// </summary>
	void OnBillingConnected(BillingResult result) {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.IsSuccess) {
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            m_storeManager.OnConnectedToStore();
        }
        IAPManager.DebugLog("Connection Responce: " + result.Response.ToString() + " " + result.Message);
	}

    /// <summary>
    /// This handler is also one-shot: any pending restore runs here. Only success marks restoring
    /// as ready, so after a failure later RestorePurchases calls stay flagged.
    /// </summary>
    void OnRetrieveProductsFinished(BillingResult e) {
        BillingResult result = e;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
        if (result.IsSuccess) {
            if(this.m_requestRestoreProducts == true) {
                this.DoRestorePurchases();
            }
            m_productsRestoringInitialized = true;
            IAPManager.DebugLog("Connection Responce:" + result.Message);
        }else{
			IAPManager.DebugLog("Connection Responce333333" + result.Response.ToString());
		}
    }

    /// <summary>
    /// Replays each owned purchase from the local inventory as a successful purchase, using the
    /// signature as the transaction id and leaving the receipt empty. It then signals that restore
    /// has finished.
    /// </summary>
    void DoRestorePurchases() {
        AndroidInventory invertory = AndroidInAppPurchaseManager.Client.Inventory;
        foreach (GooglePurchaseTemplate purchase in invertory.Purchases) {
            IAPManager.DebugLog("AAAA" + purchase.SKU);
            GooglePurchaseTemplate purchaseDetails = invertory.GetPurchaseDetails(purchase.SKU);
            IAPManager.DebugLog("BBBBB" + purchaseDetails.SKU);
            StoreTransactionInfo info = new StoreTransactionInfo();
            info.transactionIdentifier = purchaseDetails.Signature;
            info.productIdentifier = purchaseDetails.SKU;
            m_storeManager.OnPurchaseSuccessful(info);
        }
        m_storeManager.OnRestoreTransactionsFinished();
    }



}
////////////////////
public class IAPDummyAdapter : MonoBehaviour, IStoresMethod {
	/// <summary>
	/// Always reports disconnected and only logs, so platforms without a store still satisfy the
	/// interface.
	/// </summary>
	public bool p_IsConnected{
		get{
			return false;
		}
	}
		
	public void RestorePurchases(){
		IAPManager.DebugLog("IAPDummyAdapter Dummy Restore purchase");
	}
	public void ConnectToStore(){
		IAPManager.DebugLog("IAPDummyAdapter Dummy Connect");
	}
}
////////////////////
public class IAPIOSAdapter : MonoBehaviour, IStoresMethod {
	/// <summary>
	/// The same 60-second reconnect throttle as the Android adapter, shared here by both purchase
	/// and restore requests.
	/// </summary>
	private float m_lastConnectTime;
	ProductStoreManager m_storeManager;
	
	public bool p_IsConnected{
		get{
			return SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.IsStoreLoaded;
		}
	}
	
	/// <summary>
	/// Product ids are read through ProductManager.instance rather than this object's manager, so
	/// ProductManager must exist by this Awake.
	/// </summary>
	void Awake () {
		m_lastConnectTime = Time.time;
		m_storeManager = GetComponent<ProductStoreManager>();
		GetComponent<ProductStoreManager>().OnPurchaseEvent += (s) => {
			if (!p_IsConnected && m_lastConnectTime + 60 < Time.time) {
				ConnectToStore();
				m_lastConnectTime = Time.time;
			}
			else
				SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.BuyProduct(s);
		};

        
        foreach (StoreItem item in ProductManager.instance.m_productStoreManager.m_storeItems)
        {
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.AddProductId(item.storeId);
        }
    }
    /// <summary>
    /// The plugin events are static, so handlers are added on enable and removed on disable; a
    /// disabled adapter gets no store callbacks.
    /// </summary>
    void OnEnable() {
        SA.IOSNative.StoreKit.PaymentManager.OnTransactionComplete += ProductPurchased;
        SA.IOSNative.StoreKit.PaymentManager.OnStoreKitInitComplete += OnStoreConnected;
        SA.IOSNative.StoreKit.PaymentManager.OnRestoreComplete += OnRetrieveProductsFinished;
        SA.IOSNative.StoreKit.PaymentManager.OnTransactionStarted += OnTransactionStarted;
        SA.IOSNative.StoreKit.PaymentManager.OnRestoreStarted += OnRestoreStarted;
        SA.IOSNative.StoreKit.PaymentManager.OnVerificationComplete += OnVerifyResponse;
    }
    void OnDisable() {
        SA.IOSNative.StoreKit.PaymentManager.OnTransactionComplete -= ProductPurchased;
        SA.IOSNative.StoreKit.PaymentManager.OnStoreKitInitComplete -= OnStoreConnected;
        SA.IOSNative.StoreKit.PaymentManager.OnRestoreComplete -= OnRetrieveProductsFinished;
        SA.IOSNative.StoreKit.PaymentManager.OnTransactionStarted -= OnTransactionStarted;
        SA.IOSNative.StoreKit.PaymentManager.OnRestoreStarted -= OnRestoreStarted;
        SA.IOSNative.StoreKit.PaymentManager.OnVerificationComplete -= OnVerifyResponse;
    }


    void OnVerifyResponse(SA.IOSNative.StoreKit.VerificationResponse response)
    {
        Debug.Log("VERIFICATION RESPONSE: " + response.Status + " : " + response.ProductIdentifier);
    }
    void ProductPurchased(SA.IOSNative.StoreKit.PurchaseResult billResult){
        // Restored transactions count as purchases, so restores also flow through
        // OnPurchaseSuccessful. Every other state reports a cancellation with its error code.
        if (billResult.State == SA.IOSNative.StoreKit.PurchaseState.Purchased || billResult.State == SA.IOSNative.StoreKit.PurchaseState.Restored) {
            StoreTransactionInfo info = new StoreTransactionInfo();
            info.base64EncodedTransactionReceipt = billResult.Receipt;
            info.productIdentifier = billResult.ProductIdentifier;
            info.transactionIdentifier = billResult.TransactionIdentifier;
            IAPManager.DebugLog(info.productIdentifier + " : " + info.transactionIdentifier);
	        m_storeManager.OnPurchaseSuccessful(info);
		}else{
	        m_storeManager.OnPurchaseCancelled(billResult.TransactionErrorCode.ToString());
			IAPManager.DebugLog("Purchase fail" + billResult.TransactionErrorCode + " : " + billResult.State);
		}
	}
    public void ConnectToStore(){

        SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.LoadStore(false);
    }


    /// <summary>
    /// While disconnected and past the throttle, a restore starts a reconnect and is not sent,
    /// unlike Android, which queues it.
    /// </summary>
    public void RestorePurchases(){
        if (!p_IsConnected && m_lastConnectTime + 60 < Time.time) {
            ConnectToStore();
            m_lastConnectTime = Time.time;
        }
        else
            SA.Common.Pattern.Singleton<SA.IOSNative.StoreKit.PaymentManager>.Instance.RestorePurchases();
    }
    void OnTransactionStarted(string msg) {
        Debug.Log("OnTransactionStarted " + msg);
    }
    void OnRestoreStarted() {
        Debug.Log("OnRestoreStarted");
    }
    /// <summary>
    /// Only success notifies the manager, but the outcome is logged either way.
    /// </summary>
    void OnStoreConnected(SA.Common.Models.Result result) {
        if (result.IsSucceeded) {
            m_storeManager.OnConnectedToStore();
        }
        IAPManager.DebugLog("Connection Responce: " + result.Error + " " + result.IsSucceeded);
    }

    /// <summary>
    /// Handles the end of a restore batch, while individual restored items are handled in
    /// ProductPurchased. An error code of None means finished, and anything else reports a failure.
    /// </summary>
    void OnRetrieveProductsFinished(SA.IOSNative.StoreKit.RestoreResult result) {
        if (result.TransactionErrorCode == SA.IOSNative.StoreKit.TransactionErrorCode.None) {
            Debug.Log("Restore transaction finished");
            m_storeManager.OnRestoreTransactionsFinished();
			IAPManager.DebugLog("Connection Responce:" + result.TransactionErrorCode);
		}else{
			m_storeManager.OnRestoreTransactionsFailed(result.Error.ToString());
			IAPManager.DebugLog("Connection Responce333333" + result.TransactionErrorCode);
		}
	}




}
////////////////////
