using UnityEngine;

/// <summary>
/// The rate-and-like prompt. DebugMode sets m_showAlways in debug builds; the first commit calls no
/// other member of its own.
/// </summary>
public class RateMeLikeMe : MonoBehaviour
{
    public bool m_showAlways = false;
}
