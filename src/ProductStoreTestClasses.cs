/// <summary>
/// Plain data holders: a store transaction, handed to purchase-success handlers, and a store
/// product's listing details.
/// </summary>
public class StoreTransactionInfo
{
    public string productIdentifier;
    public string transactionIdentifier;
    public string base64EncodedTransactionReceipt;
}

public class StoreProductInfo
{
    public string productIdentifier;
    public string title;
    public string description;
    public string price;
    public string currencySymbol;
    public string currencyCode;
}
