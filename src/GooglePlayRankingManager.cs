/*
 * Keeps the world distance records in GameManager.WorldsInfo (worlds 1, 2 and 3) in step with the
 * CUBUS, DESERTUM and SPHAERA leaderboards, and unlocks achievements from those records, all
 * through RankingCloudAdapter.Instance.p_rankingInstance. Start subscribes five handlers to the
 * adapter's static events, and OnDestroy removes the same five. Local records go up in
 * OnScoreNeedSync, RefreshRankings and RefreshRanking. Cached leaderboard data comes down in
 * UpdateRanking, which raises a lower local record and stores the rank. The earliest next
 * RefreshRankings report time is held in the time field and persisted in PlayerPrefs under
 * NextScoreReportTime.
 */
using UnityEngine;
using System;

public class GooglePlayRankingManager : MonoBehaviour {

    private struct RankingInfo{
         int score;
         int rank;
    }
    /// <summary>
    /// Minutes added to the current UTC time after each RefreshRankings report; at 0 any call made
    /// after the stored moment reports again.
    /// </summary>
    private const float TIME_BEETWEN_SCORE_REPORT = 0;
    private DateTime time;
    private TimeSpan timeSpan;

    void Awake ()
    {
        // With no saved value the default is the current UTC time, so the first RefreshRankings
        // call after this moment passes the time check.
        time = DateTime.Parse(PlayerPrefs.GetString("NextScoreReportTime", DateTime.UtcNow.ToString()));
        timeSpan = TimeSpan.FromMinutes(TIME_BEETWEN_SCORE_REPORT);
    }

	void Start () 
	{
        RankingCloudAdapter.OnPlayerScoreUpdated += OnPlayerScoreUpdated;
		RankingCloudAdapter.OnAuthenticationChanged += OnAuthenticationChanged;	
		RankingCloudAdapter.OnGCActivityWillShow += OnGCActivityWillShow;
        RankingCloudAdapter.OnScoreNeedSync += OnScoreNeedSync;
        RankingCloudAdapter.OnAchievementNeedSync += OnAchievementNeedSync;
	}

    void OnDestroy()
    {
        RankingCloudAdapter.OnPlayerScoreUpdated -= OnPlayerScoreUpdated;
        RankingCloudAdapter.OnAuthenticationChanged -= OnAuthenticationChanged;
        RankingCloudAdapter.OnGCActivityWillShow -= OnGCActivityWillShow;
        RankingCloudAdapter.OnScoreNeedSync -= OnScoreNeedSync;
        RankingCloudAdapter.OnAchievementNeedSync -= OnAchievementNeedSync;
    }


    /// <summary>
    /// A forced sync reports every record below its threshold. Otherwise a record is reported only
    /// when cached leaderboard data exists for that world and the record beats the cached score.
    /// Each check draws its own threshold with UnityEngine.Random.Range(60000, 80000), an int from
    /// 60000 to 79999. A record of 59999 always passes, 80000 or more never does, and values in
    /// between pass by chance.
    /// </summary>
    private void OnScoreNeedSync(bool forceUpdate)
    {
        int distanceCUBUS = GameManager.WorldsInfo.GetWorldItemInfo(1).record;
        int distanceDESERTUM = GameManager.WorldsInfo.GetWorldItemInfo(2).record;
        int distanceSPHAERĀ = GameManager.WorldsInfo.GetWorldItemInfo(3).record;

        if (forceUpdate)
        {
            if (distanceCUBUS < UnityEngine.Random.Range(60000, 80000))
            {
                RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.CUBUS, distanceCUBUS);
            }
            if (distanceDESERTUM < UnityEngine.Random.Range(60000, 80000))
            {
                RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.DESERTUM, distanceDESERTUM);
            }
            if (distanceSPHAERĀ < UnityEngine.Random.Range(60000, 80000))
            {
                RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.SPHAERA, distanceSPHAERĀ);
            }
        }
        else
        {
            // Data stays null until the ranking backend has loaded it, and until then the world is
            // skipped. For example, a cached score of 1200 with a record of 1500 is reported, but
            // a record of 1200 is not, because the test is strictly less than.
            if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.CUBUS).HasValue)
            {
                if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.CUBUS).Value.m_score < distanceCUBUS
                    && distanceCUBUS < UnityEngine.Random.Range(60000, 80000))
                {
                    RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.CUBUS, distanceCUBUS);
                }
            }
            if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.DESERTUM).HasValue)
            {
                if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.DESERTUM).Value.m_score < distanceDESERTUM
                    && distanceDESERTUM < UnityEngine.Random.Range(60000, 80000))
                {
                    RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.DESERTUM, distanceDESERTUM);
                }
            }
            if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.SPHAERA).HasValue)
            {
                if (RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.SPHAERA).Value.m_score < distanceSPHAERĀ
                    && distanceSPHAERĀ < UnityEngine.Random.Range(60000, 80000))
                {
                    RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.SPHAERA, distanceSPHAERĀ);
                }
            }
        }
    }

    private void ReconnectGameCenter(){
        RankingCloudAdapter.Instance.p_rankingInstance.Login();
    }

    /// <summary>
    /// Raises the player score updated event.
    /// </summary>
    private void OnPlayerScoreUpdated()
	{
		UpdateRanking();		
	}

    private void OnAuthenticationChanged(bool isAuthenticated)
	{
		
	}
	
    private void OnGCActivityWillShow()
	{
		
	}

    /// <summary>
    /// World IDs 1, 2 and 3 pair with CUBUS, DESERTUM and SPHAERA here and in the other report
    /// methods, so a change to the pairing must be made in each of them.
    /// </summary>
    private void UpdateRanking(){
        UpdateWorldRanking(RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.CUBUS), 1);
        UpdateWorldRanking(RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.DESERTUM), 2);
        UpdateWorldRanking(RankingCloudAdapter.Instance.p_rankingInstance.GetRankingData(RCLeaderboard.SPHAERA), 3);
	}

    /// <summary>
    /// A null worldData changes nothing. The local record only rises: with a record of 900 and a
    /// cloud score of 1100 the record becomes 1100, while a cloud score of 800 keeps 900.
    /// Convert.ToInt32 throws OverflowException above int.MaxValue. A rank of -1 is not written, so
    /// the last stored rank stays.
    /// </summary>
    private void UpdateWorldRanking(RankingData? worldData, int worldID)
    {
        long currentHighScore = GameManager.WorldsInfo.GetWorldItemInfo(worldID).record;
        if(worldData.HasValue)
        {
            if (worldData.Value.m_score > currentHighScore)
            {
                currentHighScore = worldData.Value.m_score;
                GameManager.WorldsInfo.GetWorldItemInfo(worldID).record = Convert.ToInt32(currentHighScore);
            }

            if (worldData.Value.m_rank != -1)
            {
                PlayerPrefsAdapter.SetWorldDistanceRank(worldID, worldData.Value.m_rank);
            }
        }
    }

    /// <summary>
    /// Reports each record above zero, but only when p_WasLoggedIn is true and the UTC time is past
    /// the stored next-report time.
    /// </summary>
    public void RefreshRankings(){
        int distanceCUBUS = GameManager.WorldsInfo.GetWorldItemInfo(1).record;
        int distanceDESERTUM = GameManager.WorldsInfo.GetWorldItemInfo(2).record;
        int distanceSPHAERĀ = GameManager.WorldsInfo.GetWorldItemInfo(3).record;
        
        if(RankingCloudAdapter.Instance.p_rankingInstance.p_WasLoggedIn && DateTime.UtcNow > time)
        {
            if (distanceCUBUS > 0)
            {
                RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.CUBUS,
                                        distanceCUBUS);
            }
            if (distanceDESERTUM > 0)
            {
                RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.DESERTUM,
                                        distanceDESERTUM);
            }
            if (distanceSPHAERĀ > 0)
            {
                RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(RCLeaderboard.SPHAERA,
                                        distanceSPHAERĀ);
            }
            // Persisting the moment keeps the wait across restarts; it only moves when the guard
            // above passed.
            time = DateTime.UtcNow + timeSpan;
            PlayerPrefs.SetString("NextScoreReportTime", time.ToString());
        }
    }

    /// <summary>
    /// forceUpdate is not read. World 1 unlocks at 3000, and worlds 2 and 3 at 5000. The racer
    /// tiers look at every world: records of 1500, 2500 and 0 unlock 1k and 2k but not 4k. Each
    /// qualifying unlock is requested again on every call.
    /// </summary>
    public void OnAchievementNeedSync(bool forceUpdate)
    {
        IRanking rankingInterface = RankingCloudAdapter.Instance.p_rankingInstance;
        if (GameManager.WorldsInfo.GetWorldItemInfo(1).record >=3000)
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_cubus_master);
        }
        if (GameManager.WorldsInfo.GetWorldItemInfo(2).record >= 5000)
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_desertum_master);
        }
        if (GameManager.WorldsInfo.GetWorldItemInfo(3).record >= 5000)
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_sphaera_master);
        }
        if (isAnyRecordGreaterThen(1000))
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_1k_racer);
        }
        if (isAnyRecordGreaterThen(2000))
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_2k_racer);
        }
        if (isAnyRecordGreaterThen(4000))
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_4k_racer);
        }
        if (isAnyRecordGreaterThen(10000))
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_10k_racer);
        }
        if (isAnyRecordGreaterThen(20000))
        {
            rankingInterface.AchievementUnlock(RCAchievement.achievement_20k_racer);
        }
    }

    /// <summary>
    /// A record equal to number counts, since the test is &gt;=. An empty list gives false.
    /// </summary>
    private bool isAnyRecordGreaterThen(int number)
    {
        foreach(WorldItemInfo itemInfo in GameManager.WorldsInfo.worldItemInfoList)
        {
            if(itemInfo.record >= number)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sends value with no login, time or threshold check. Any ID other than 1, 2 or 3 leaves
    /// leaderboard null, and nothing is sent.
    /// </summary>
    public void RefreshRanking(int leaderBoardID, int value) {
        RCLeaderboard? leaderboard = null;

        if (leaderBoardID == 1)
        {
            leaderboard = RCLeaderboard.CUBUS;
        }
        if (leaderBoardID == 2)
        {
            leaderboard = RCLeaderboard.DESERTUM;
        }
        if (leaderBoardID == 3)
        {
            leaderboard = RCLeaderboard.SPHAERA;
        }

        if(leaderboard.HasValue)
        {
            RankingCloudAdapter.Instance.p_rankingInstance.ReportScore(leaderboard.Value, value);
        }

    }
}
