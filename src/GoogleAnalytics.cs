/*
 * Creates an analytics child object from a prefab when the singleton wakes, stamps it with the
 * bundle version, opens a session and logs one screen. The session is stopped when this object is
 * destroyed.
 */
using UnityEngine;

public class GoogleAnalytics : Singleton<GoogleAnalytics>
{

    public GameObject m_analyticsPrefab;

    public GoogleAnalyticsV4 p_googleAnalytics { get; set; }

    protected override void Awakened()
    {
        base.Awakened();

        GameObject googleAnalyticsGameObject = Instantiate(m_analyticsPrefab);
        googleAnalyticsGameObject.transform.SetParent(this.transform);

        p_googleAnalytics = googleAnalyticsGameObject.GetComponent<GoogleAnalyticsV4>();

        p_googleAnalytics.bundleVersion = CurrentBundleVersion.version;

        p_googleAnalytics.StartSession();
        p_googleAnalytics.LogScreen("GameScreen");
    }

    private void OnDestroy()
    {
        // Null if Awakened never assigned the component, so there is no session to stop.
        if (p_googleAnalytics != null)
        {
            p_googleAnalytics.StopSession();
        }
    }

}
