/// <summary>
/// Snapshot of one product's type, cost, level and owned amount, built by ProductManager.
/// </summary>
public class ProductInfo : ProductModel.ItemBase
{
    // info about IAP product
    public E_ProductType type;
    public int cost;
    public int level;
    public float modifier;
    public int numberOfLevels;
    public int amount;
}
