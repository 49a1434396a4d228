/*
 * Holds the inspector-configured coin packs and answers lookups by pack enum or store ID. A
 * successful store purchase finds its pack by store ID and adds that pack's coins to
 * GameManager.TotalCredits, while the name and price getters feed purchase requests and analytics.
 * Each lookup takes the first matching pack.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductDatabase : MonoBehaviour
{
    [SerializeField]
    private List<CoinsPack> coinsPackages;

    public enum CoinsPackagesEnum
    {
        Coins_Pack_1,
        Coins_Pack_2,
        Coins_Pack_3,
        Coins_Pack_4
    }

    public void OnProductBuy(string storeID)
    {
        // An unknown store ID finds nothing, and the purchase then grants no coins without any
        // log.
        CoinsPack item = coinsPackages.Find(x => x.StoreID.Equals(storeID));

        if(item != null)
            item.OnPurchased();
    }

    public int getCoinsAmount(CoinsPackagesEnum type)
    {
        // The getters expect a match: with no pack for the key, Find returns null and reading the
        // property throws a NullReferenceException.
        var item = coinsPackages.Find(x => x.Type == type);
        return item.CoinsAmount;
    }

    public float getPrice(string storeID)
    {
        var item = coinsPackages.Find(x => x.StoreID == storeID);
        return item.Price;
    }

    public string getFullName(CoinsPackagesEnum type)
    {
        var item = coinsPackages.Find(x => x.Type == type);
        return item.Name;
    }

    public string getFullName(string storeID)
    {
        var item = coinsPackages.Find(x => x.StoreID == storeID);
        return item.Name;
    }

    [System.Serializable]
    private class CoinsPack
    {
        [SerializeField]
        private CoinsPackagesEnum type;

        [SerializeField]
        private string name;

        [SerializeField]
        private string storeID;

        [SerializeField]
        private int coinsAmount;

        [SerializeField]
        private float price;

        public CoinsPackagesEnum Type
        {
            get
            {
                return type;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string StoreID
        {
            get
            {
                return storeID;
            }
        }

        public int CoinsAmount
        {
            get
            {
                return coinsAmount;
            }
        }

        public float Price
        {
            get
            {
                return price;
            }
        }

        public void OnPurchased()
        {
            // Credits go to GameManager.TotalCredits, not to ProductManager.Coins.
            GameManager.TotalCredits += coinsAmount;
        }
    }
}
