using UnityEngine;

/// <summary>
/// The rate-and-like prompt. DebugMode sets m_showAlways in debug builds.
/// </summary>
public class RateMeLikeMe : MonoBehaviour
{
    public bool m_showAlways = false;
}
