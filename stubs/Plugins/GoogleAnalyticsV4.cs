// Stand-in for the Google Analytics v4 Unity plugin: sessions, screens, events and items become hits in a queue that DispatchHits prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class AppViewHitBuilder
{
    private string screenName = string.Empty;
    private readonly SortedDictionary<int, string> customDimensions = new SortedDictionary<int, string>();

    public AppViewHitBuilder SetScreenName(string screenName)
    {
        this.screenName = screenName;
        return this;
    }

    public AppViewHitBuilder SetCustomDimension(int dimensionNumber, string value)
    {
        customDimensions[dimensionNumber] = value;
        return this;
    }

    internal string Describe()
    {
        return "screen '" + screenName + "'" + string.Concat(customDimensions.Select(d => " cd" + d.Key + "=" + d.Value));
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance = null;

    public string bundleVersion;

    // Queued hits go out on their own every this many seconds.
    public float dispatchPeriod = 5f;

    private readonly List<string> hits = new List<string>();
    private float lastDispatchTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        if (dispatchPeriod > 0 && Time.time - lastDispatchTime >= dispatchPeriod)
        {
            DispatchHits();
        }
    }

    public void StartSession()
    {
        hits.Add("session start (version " + bundleVersion + ")");
    }

    public void StopSession()
    {
        hits.Add("session end");
    }

    public void LogScreen(string title)
    {
        LogScreen(new AppViewHitBuilder().SetScreenName(title));
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        hits.Add(builder.Describe());
    }

    /// <summary>
    /// The event value is whole, as analytics keeps it: fractions are rounded.
    /// </summary>
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, double value)
    {
        hits.Add("event category='" + eventCategory + "' action='" + eventAction + "' label='" + eventLabel
            + "' value=" + (long)Math.Round(value));
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
    {
        hits.Add("item transaction='" + transID + "' name='" + name + "' sku='" + sku + "' category='" + category
            + "' price=" + price.ToString(CultureInfo.InvariantCulture) + " quantity=" + quantity);
    }

    public void DispatchHits()
    {
        lastDispatchTime = Time.time;
        foreach (string hit in hits)
        {
            Debug.Log("GoogleAnalyticsV4 hit: " + hit);
        }
        hits.Clear();
    }
}
