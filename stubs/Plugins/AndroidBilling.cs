// Stand-in for Stan's Assets Android Native in-app billing: connects, retrieves the added products and answers every purchase unpaid unless a test's own call makes it pay.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using SA.Common.Base;

/// <summary>
/// Imitates Android Native in-app billing. Connect, RetrieveProducDetails and Purchase answer
/// through the static events after NativeReply.Delay. A purchase of a retrieved product goes
/// through only after SetPurchasesPaid(true); otherwise it comes back with the user-canceled code.
/// </summary>
public class GooglePurchaseTemplate
{
    public string SKU;
    public string Token;
    public string Signature;
}

public class BillingResult
{
    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public int Response { get; private set; }

    public string Message { get; private set; }

    public GooglePurchaseTemplate Purchase { get; private set; }

    public bool IsSuccess
    {
        get { return Response == AndroidInAppPurchaseManager.BILLING_RESPONSE_RESULT_OK; }
    }
}

/// <summary>
/// The store's products this app retrieved and the purchases paid and not yet consumed.
/// </summary>
public class AndroidInventory
{
    internal readonly List<string> Products = new List<string>();
    private readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

    public List<GooglePurchaseTemplate> Purchases
    {
        get { return purchases; }
    }

    public GooglePurchaseTemplate GetPurchaseDetails(string sku)
    {
        return purchases.Find(p => p.SKU == sku);
    }
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    internal const int BILLING_RESPONSE_RESULT_OK = 0;
    private const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
    private const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
    private const int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;

    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
    public static event Action<BillingResult> ActionProductPurchased = delegate { };

    // No setting, variable or file reaches this: only a test's own SetPurchasesPaid call.
    private static bool purchasesPaid = false;

    /// <summary>
    /// For tests only: makes purchases pay (true) or go unpaid again (false).
    /// </summary>
    public static void SetPurchasesPaid(bool paid)
    {
        purchasesPaid = paid;
    }

    public static AndroidInAppPurchaseManager Client
    {
        get { return Instance; }
    }

    private readonly List<string> requestedProducts = new List<string>();
    private readonly AndroidInventory inventory = new AndroidInventory();

    public bool IsConnected { get; private set; }

    public AndroidInventory Inventory
    {
        get { return inventory; }
    }

    public void AddProduct(string sku)
    {
        if (!requestedProducts.Contains(sku))
        {
            requestedProducts.Add(sku);
        }
    }

    public void Connect()
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            IsConnected = true;
            ActionBillingSetupFinished(new BillingResult(BILLING_RESPONSE_RESULT_OK, "Billing service connected"));
        });
    }

    public void RetrieveProducDetails()
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            if (!IsConnected)
            {
                ActionRetrieveProducsFinished(new BillingResult(BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "Billing service is not connected"));
                return;
            }
            inventory.Products.Clear();
            inventory.Products.AddRange(requestedProducts);
            ActionRetrieveProducsFinished(new BillingResult(BILLING_RESPONSE_RESULT_OK, inventory.Products.Count + " products retrieved"));
        });
    }

    public void Purchase(string sku)
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            if (!IsConnected)
            {
                ActionProductPurchased(new BillingResult(BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "Billing service is not connected"));
            }
            else if (!inventory.Products.Contains(sku))
            {
                ActionProductPurchased(new BillingResult(BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE, "Item unavailable: " + sku));
            }
            else if (!purchasesPaid)
            {
                ActionProductPurchased(new BillingResult(BILLING_RESPONSE_RESULT_USER_CANCELED, "Purchase not paid: " + sku));
            }
            else
            {
                GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
                purchase.SKU = sku;
                purchase.Token = Guid.NewGuid().ToString("N");
                // This is a Base64 SHA-256 hash of the SKU and token. Google Play instead gives an
                // RSA signature over the purchase data, made with the app's private key.
                purchase.Signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(sku + ":" + purchase.Token)));
                inventory.Purchases.Add(purchase);
                ActionProductPurchased(new BillingResult(BILLING_RESPONSE_RESULT_OK, "Purchase paid: " + sku, purchase));
            }
        });
    }

    public void Consume(string sku)
    {
        inventory.Purchases.RemoveAll(p => p.SKU == sku);
    }
}

namespace SA.Android.DialogNative
{
    // ProductStore imports this namespace and uses nothing from it; it only has to exist.
    public static class AN_DialogNative
    {
    }
}
