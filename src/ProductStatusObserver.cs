/*
 * Keeps a list of observer and product-id pairs and forwards each product event only to observers
 * registered under that event's product id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductStatusObserver
{
    List<ObserverInfo> observers = new List<ObserverInfo>();

    public void AddObserver(IProductEvents observer, int id)
    {
        // Duplicates are allowed: adding the same pair twice delivers each event twice until both
        // are removed.
        observers.Add(new ObserverInfo(observer, id));
    }

    public void RemoveObserver(IProductEvents observer, int id)
    {
        // Removes only the first matching pair; a missing pair is logged and the Remove call then
        // changes nothing.
        var returnVal = observers.Find( depObserver => observer == depObserver.Observer && id == depObserver.Id);
        if (returnVal == null)
            Debug.LogError("Observer doesnt exist on the list");

        observers.Remove(returnVal);
    }

    public void NotifyProductUpdated(ProductInfo prodInfo, E_UpdateReason reason)
    {
        // Observers must not add or remove registrations from inside a callback, since changing
        // the list during foreach throws InvalidOperationException.
        foreach(var observer in observers)
        {
            if(observer.Id == prodInfo.id)
                observer.Observer.OnProductUpdated(prodInfo, reason);
        }
    }

    public void NotifyPurchaseFailed(ProductInfo prodInfo, E_FailReason reason)
    {
        foreach(var observer in observers)
        {
            if(observer.Id == prodInfo.id)
                observer.Observer.OnPurchaseFailed(prodInfo, reason);
        }
    }

    public void NotifyLeveledMaxLevelAchieved(ProductInfo prodInfo)
    {
        foreach(var observer in observers)
        {
            if(observer.Id == prodInfo.id)
                observer.Observer.OnLeveledMaxLevelAchieved();
        }
    }
    
    class ObserverInfo
    {
        public ObserverInfo(IProductEvents observer, int id)
        {
            this.Observer = observer;
            this.Id = id;
        }

        public IProductEvents Observer { get; set; }
        public int Id { get; set; }
    }
}
