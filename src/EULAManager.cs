/*
 * Shows the licence-agreement panel until the player accepts it, then logs in to the rankings
 * service; acceptance is stored as 0 or 1 in player preferences.
 */
using UnityEngine;

public class EULAManager : MonoBehaviour
{
    [SerializeField]
    private GameObject holder;

    [SerializeField]
    private string eulaLink;  
    
    void Start()
    {
        // Any recorded run start count is taken as acceptance, so players with earlier runs skip
        // the panel.
        if (PlayerPrefs.HasKey("RUN_START_TIMES"))
        {
            WasEulaAccepted = true;
        }
        
        if (WasEulaAccepted)
        {
            CloseEULA();
            if (isFirstTimeInStartScreen)
            {
                LoginToRankings();
            }
        }
        else
        {
            holder.SetActive(true);
        }
    }

    public void OnAcceptButtonClicked()
    {
        WasEulaAccepted = true;
        CloseEULA();
        LoginToRankings();
    }

    public void OnReadEULAClicked()
    {
        Application.OpenURL(eulaLink);
    }

    private void CloseEULA()
    {
        holder.SetActive(false);
    }

    private void LoginToRankings()
    {
        isFirstTimeInStartScreen = false;
        Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login();
        Debug.Log("LoginToRankings");
    }

    private bool WasEulaAccepted
    {
        get { return System.Convert.ToBoolean(PlayerPrefs.GetInt("EULA_ACCEPTATION", 0)); }
        set { PlayerPrefs.SetInt("EULA_ACCEPTATION", System.Convert.ToInt32(value)); }
    }

    /// <summary>
    /// This is static, so the ranking login on start runs once per app session, not each time the
    /// start screen loads.
    /// </summary>
    static bool isFirstTimeInStartScreen = true;
}
