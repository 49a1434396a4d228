/*
 * Turns "||"-separated string messages about ad mediation into MicroAnalytics events. Each public
 * On... method splits its one string with GetParamsHelper, passes the first field (and, for status
 * messages, the next two) to a matching Report... method, and writes a debug line. Each Report...
 * method lowercases the class name and picks a fixed network label from the first substring that
 * matches, or falls back to the name as received. It logs under the "MediationTest" category with
 * an "IronSource_Interstitial_" or "IronSource_Rewarded_" prefix. No state is kept between calls,
 * so messages can arrive in any order.
 */
using UnityEngine;
using System.Collections.Generic;
using SelbeDor.MicroAnalytics;

public class ISCrimsonEvents : MonoBehaviour
{
    /// <summary>
    /// Separates the fields of every incoming message, and is also written back into the debug
    /// lines of the status handlers.
    /// </summary>
    private const string UNITY_SPLITTER = "||";

    /// <summary>
    /// Returns the fields in their positions. allowEmpty only silences the warning and never
    /// removes or rejects a field, so callers always get every field where it was sent.
    /// </summary>
    private string[] GetParamsHelper(string _params, bool allowEmpty = false)
    {
        // StringSplitOptions.None keeps empty entries, so "AdMob||3||" becomes "AdMob", "3" and
        // "". A message with no separator comes back as one element, and a null message throws a
        // NullReferenceException here.
        string[] splits = _params.Split(new string[] { UNITY_SPLITTER }, System.StringSplitOptions.None);

        foreach (string param in splits)
        {
            if (string.IsNullOrEmpty(param) && !allowEmpty)
            {
                // One warning is written per empty field, and it names neither the field nor the
                // handler.
                Debug.LogWarning("ISCUSTOM  empty param in function ");
            }
        }

        return splits;
    }

    /// <summary>
    /// Only the first field is logged, and any further fields are ignored.
    /// </summary>
    public void OnInitialized(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        Debug.Log("ISCUSTOM: " + splits[0] + " || OnInitialized");
    }

    /// <summary>
    /// Builds the interstitial load-status event. p1 and p2 go into the metrics as the received
    /// strings under "Loaded" and "Notloaded" and are not parsed as numbers.
    /// </summary>
    void ReportStaticStatus(string className, string p1, string p2)
    {
        // Keeps the original casing for the fallback label, because the next line replaces
        // className with its lowercase form for matching.
        string mediationName = className;
        className = className.ToLower();

        var metricsAsDictionary = new Dictionary<string, object>
        {
            { "Loaded", p1 },
            { "Notloaded", p2 }
        };

        // The checks run in this order and the first match wins. For example,
        // "AdMobMediationAdapter" lowercases to "admobmediationadapter" and maps to
        // "IronSource_Interstitial_Admob". Matching is by substring, so the network name can sit
        // anywhere in the class name.
        if (className.Contains("admob"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Admob", "StaticStatus", metricsAsDictionary);
        }
        else if (className.Contains("adcolony"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AdColony", "StaticStatus", metricsAsDictionary);
        }
        else if (className.Contains("applovin"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AppLovin", "StaticStatus", metricsAsDictionary);
        }
        else if (className.Contains("facebook"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Facebook", "StaticStatus", metricsAsDictionary);
        }
        else if (className.Contains("unityads"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_UnityAds", "StaticStatus", metricsAsDictionary);
        }
        else if (className.Contains("vungle"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Vungle", "StaticStatus", metricsAsDictionary);
        }
        else
        {
            // An unrecognized name such as "Chartboost" is appended as received, giving
            // "IronSource_Interstitial_Chartboost". An empty name yields the bare prefix.
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_" + mediationName, "StaticStatus", metricsAsDictionary);
        }
    }

    /// <summary>
    /// Accepts empty fields but needs at least three. With fewer parts, splits[1] or splits[2]
    /// throws IndexOutOfRangeException before anything is logged.
    /// </summary>
    public void OnStaticStatus(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, true);
        ReportStaticStatus(splits[0], splits[1], splits[2]);
        // Runs only after the analytics call returns, and puts ":::" between the two status
        // values.
        Debug.Log("ISCUSTOMSTATIC: " + splits[0] + UNITY_SPLITTER + splits[1] + ":::" + splits[2] + " || OnStaticStatus");
    }

    /// <summary>
    /// Uses the same network mapping as the status report but sends a "ShowAd" action with no
    /// metrics dictionary.
    /// </summary>
    void ReportShowStatic(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Admob", "ShowAd");
        }
        else if (className.Contains("adcolony"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AdColony", "ShowAd");
        }
        else if (className.Contains("applovin"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AppLovin", "ShowAd");
        }
        else if (className.Contains("facebook"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Facebook", "ShowAd");
        }
        else if (className.Contains("unityads"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_UnityAds", "ShowAd");
        }
        else if (className.Contains("vungle"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Vungle", "ShowAd");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_" + mediationName, "ShowAd");
        }
    }

    /// <summary>
    /// Uses only the class-name field. Extra fields are accepted without effect, though any empty
    /// one still triggers a warning.
    /// </summary>
    public void OnStaticShow(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportShowStatic(splits[0]);
        Debug.Log("ISCUSTOMSTATIC: " + splits[0] + " || OnStaticShow");
    }

    /// <summary>
    /// Maps the class name to its interstitial label and logs a "Closed" action with no metrics.
    /// </summary>
    void ReportStaticClosed(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Admob", "Closed");
        }
        else if (className.Contains("adcolony"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AdColony", "Closed");
        }
        else if (className.Contains("applovin"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AppLovin", "Closed");
        }
        else if (className.Contains("facebook"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Facebook", "Closed");
        }
        else if (className.Contains("unityads"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_UnityAds", "Closed");
        }
        else if (className.Contains("vungle"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Vungle", "Closed");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_" + mediationName, "Closed");
        }
    }

    /// <summary>
    /// Forwards just the first field, so a message carrying more detail is logged by class name
    /// alone.
    /// </summary>
    public void OnStaticClosed(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportStaticClosed(splits[0]);
        Debug.Log("ISCUSTOMSTATIC: " + splits[0] + " || OnStaticClosed");
    }

    /// <summary>
    /// Logs an "ShowAdFailed" action under the interstitial label. The rewarded failure report uses
    /// a different action name, "ShowFailed".
    /// </summary>
    void ReportStaticShowFailed(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Admob", "ShowAdFailed");
        }
        else if (className.Contains("adcolony"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AdColony", "ShowAdFailed");
        }
        else if (className.Contains("applovin"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AppLovin", "ShowAdFailed");
        }
        else if (className.Contains("facebook"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Facebook", "ShowAdFailed");
        }
        else if (className.Contains("unityads"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_UnityAds", "ShowAdFailed");
        }
        else if (className.Contains("vungle"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Vungle", "ShowAdFailed");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_" + mediationName, "ShowAdFailed");
        }
    }

    /// <summary>
    /// Only the class name reaches the report, so nothing beyond it is recorded for the failure.
    /// </summary>
    public void OnStaticShowFailed(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportStaticShowFailed(splits[0]);
        Debug.Log("ISCUSTOMSTATIC: " + splits[0] + " || OnStaticShowFailed");
    }

    /// <summary>
    /// Logs a "Clicked" action under the interstitial label. Rewarded messages have no click
    /// handler here.
    /// </summary>
    void ReportStaticClicked(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Admob", "Clicked");
        }
        else if (className.Contains("adcolony"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AdColony", "Clicked");
        }
        else if (className.Contains("applovin"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_AppLovin", "Clicked");
        }
        else if (className.Contains("facebook"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Facebook", "Clicked");
        }
        else if (className.Contains("unityads"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_UnityAds", "Clicked");
        }
        else if (className.Contains("vungle"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_Vungle", "Clicked");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Interstitial_" + mediationName, "Clicked");
        }
    }

    /// <summary>
    /// Splits with empty fields disallowed, which only adds warnings. An empty class name still
    /// produces the bare "IronSource_Interstitial_" label.
    /// </summary>
    public void OnStaticClicked(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportStaticClicked(splits[0]);
        Debug.Log("ISCUSTOMSTATIC: " + splits[0] + " || OnStaticClicked");
    }

    /// <summary>
    /// The rewarded counterpart of the interstitial status report. It uses the same "Loaded" and
    /// "Notloaded" string metrics, but the label prefix is "IronSource_Rewarded_" and the action is
    /// "RewardStatus".
    /// </summary>
    void ReportRewardStatus(string className, string p1, string p2)
    {
        string mediationName = className;
        className = className.ToLower();

        var metricsAsDictionary = new Dictionary<string, object>
        {
            { "Loaded", p1 },
            { "Notloaded", p2 }
        };

        // Follows the same first-match order as the interstitial reports, so a given class name
        // maps to the same network under both prefixes.
        if (className.Contains("admob"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Admob", "RewardStatus", metricsAsDictionary);
        }
        else if (className.Contains("adcolony"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AdColony", "RewardStatus", metricsAsDictionary);
        }
        else if (className.Contains("applovin"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AppLovin", "RewardStatus", metricsAsDictionary);
        }
        else if (className.Contains("facebook"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Facebook", "RewardStatus", metricsAsDictionary);
        }
        else if (className.Contains("unityads"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_UnityAds", "RewardStatus", metricsAsDictionary);
        }
        else if (className.Contains("vungle"))
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Vungle", "RewardStatus", metricsAsDictionary);
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_" + mediationName, "RewardStatus", metricsAsDictionary);
        }
    }

    /// <summary>
    /// Like the interstitial status handler, it needs three fields, and a shorter message throws on
    /// the index access.
    /// </summary>
    public void OnRewardStatus(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, true);

        ReportRewardStatus(splits[0], splits[1], splits[2]);

        // Separates the two status values with " :: " here, unlike the interstitial handler's
        // ":::".
        Debug.Log("ISCUSTOMREWARD: " + splits[0] + UNITY_SPLITTER + splits[1] + " :: " + splits[2] + " || OnRewardStatus");
    }

    /// <summary>
    /// Logs a "RewardVideoRewarded" action. Only the class name is recorded, with no reward amount
    /// or type.
    /// </summary>
    void ReportVideoRewarded(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Admob", "RewardVideoRewarded");
        }
        else if (className.Contains("adcolony"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AdColony", "RewardVideoRewarded");
        }
        else if (className.Contains("applovin"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AppLovin", "RewardVideoRewarded");
        }
        else if (className.Contains("facebook"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Facebook", "RewardVideoRewarded");
        }
        else if (className.Contains("unityads"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_UnityAds", "RewardVideoRewarded");
        }
        else if (className.Contains("vungle"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Vungle", "RewardVideoRewarded");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_" + mediationName, "RewardVideoRewarded");
        }
    }

    /// <summary>
    /// Splits with empty fields disallowed, warning on each empty one, and then forwards the first
    /// field.
    /// </summary>
    public void OnRewardVideoRewarded(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportVideoRewarded(splits[0]);
        Debug.Log("ISCUSTOMREWARD: " + splits[0] + " || OnRewardVideoRewarded");
    }

    /// <summary>
    /// Logs a "ShowVideo" action. The interstitial equivalent uses "ShowAd".
    /// </summary>
    void ReportRewardShow(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Admob", "ShowVideo");
        }
        else if (className.Contains("adcolony"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AdColony", "ShowVideo");
        }
        else if (className.Contains("applovin"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AppLovin", "ShowVideo");
        }
        else if (className.Contains("facebook"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Facebook", "ShowVideo");
        }
        else if (className.Contains("unityads"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_UnityAds", "ShowVideo");
        }
        else if (className.Contains("vungle"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Vungle", "ShowVideo");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_" + mediationName, "ShowVideo");
        }
    }

    /// <summary>
    /// Uses only the first field. The debug line is written after the analytics call.
    /// </summary>
    public void OnRewardShow(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportRewardShow(splits[0]);
        Debug.Log("ISCUSTOMREWARD: " + splits[0] + " || OnRewardShow");
    }

    /// <summary>
    /// Logs "Closed" under the rewarded prefix. Interstitial closes use the same action name, so
    /// the two ad types are told apart only by the label prefix.
    /// </summary>
    void ReportRewardClosed(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Admob", "Closed");
        }
        else if (className.Contains("adcolony"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AdColony", "Closed");
        }
        else if (className.Contains("applovin"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AppLovin", "Closed");
        }
        else if (className.Contains("facebook"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Facebook", "Closed");
        }
        else if (className.Contains("unityads"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_UnityAds", "Closed");
        }
        else if (className.Contains("vungle"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Vungle", "Closed");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_" + mediationName, "Closed");
        }
    }

    /// <summary>
    /// Forwards just the class name, and any extra fields are dropped.
    /// </summary>
    public void OnRewardClosed(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportRewardClosed(splits[0]);
        Debug.Log("ISCUSTOMREWARD: " + splits[0] + " || OnRewardClosed");
    }

    /// <summary>
    /// Logs a "ShowFailed" action. Note the different name from the interstitial "ShowAdFailed"
    /// when filtering events.
    /// </summary>
    void ReportShowFailed(string className)
    {
        string mediationName = className;
        className = className.ToLower();

        if (className.Contains("admob"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Admob", "ShowFailed");
        }
        else if (className.Contains("adcolony"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AdColony", "ShowFailed");
        }
        else if (className.Contains("applovin"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_AppLovin", "ShowFailed");
        }
        else if (className.Contains("facebook"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Facebook", "ShowFailed");
        }
        else if (className.Contains("unityads"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_UnityAds", "ShowFailed");
        }
        else if (className.Contains("vungle"))
        {

            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_Vungle", "ShowFailed");
        }
        else
        {
            MicroAnalytics.LogEvent("MediationTest", "IronSource_Rewarded_" + mediationName, "ShowFailed");
        }
    }

    /// <summary>
    /// Like the other single-field handlers, it reads only splits[0], which Split always provides
    /// for a non-null message.
    /// </summary>
    public void OnRewardShowFailed(string receivedParams)
    {
        string[] splits = GetParamsHelper(receivedParams, false);
        ReportShowFailed(splits[0]);
        Debug.Log("ISCUSTOMREWARD: " + splits[0] + " || OnRewardShowFailed");
    }
}
