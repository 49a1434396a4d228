using UnityEngine;

/// <summary>
/// Asks the player to rate and like the game when the result screen shows: once, or after every
/// run when m_showAlways is set (DebugMode does in debug builds).
/// </summary>
public class RateMeLikeMe : MonoBehaviour
{
    public bool m_showAlways = false;
    public GameObject m_popup;

    private const string SHOWN = "RateMeLikeMeShown";

    void Awake()
    {
        GameManager.OnResultScreenWillShow += ShowPopup;
    }

    void OnDestroy()
    {
        GameManager.OnResultScreenWillShow -= ShowPopup;
    }

    void ShowPopup()
    {
        if (m_showAlways || PlayerPrefs.GetInt(SHOWN, 0) == 0)
        {
            PlayerPrefs.SetInt(SHOWN, 1);
            m_popup.SetActive(true);
        }
    }
}
