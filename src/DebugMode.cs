/*
 * In debug builds this copies the inspector toggles for always showing full-screen ads and the
 * rate prompt onto those managers; in any other build the object destroys itself.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour
{
    public bool m_alwaysShowFullAds = false;
    public bool m_alwaysShowRateLike = false;
    public bool IWantToBeRich = false;

    public AdAdapter m_adManagerReference = null;
    public RateMeLikeMe m_rateMeReference = null;

	void Awake ()
	{
	    if (!Debug.isDebugBuild)
	    {
            Destroy(gameObject);
            return;
	    }

        m_adManagerReference.m_showAlways = m_alwaysShowFullAds;
        m_rateMeReference.m_showAlways = m_alwaysShowRateLike;
	}
}
